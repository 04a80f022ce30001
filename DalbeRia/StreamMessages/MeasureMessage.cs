/*
 * StreamMessage subtype 5001 with ha and va, where sd is nullable and may stay unset.
 */
using ProtoBuf;

namespace DalbeRia.StreamMessages
{
	[ProtoContract]
	public class MeasureMessage : StreamMessage
	{
		[ProtoMember(1)]
		public double ha;
		[ProtoMember(2)]
		public double va;
		[ProtoMember(3)]
		public double? sd;
		public MeasureMessage () : base ()
		{}
	}
}
