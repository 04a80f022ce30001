/*
 * StreamMessage subtype 5003 that adds a single double angle, ha.
 */
using ProtoBuf;

namespace DalbeRia.StreamMessages
{
	[ProtoContract]
	public class ChangeFaceMessage : StreamMessage
	{
		[ProtoMember(1)]
		public double ha;
		public ChangeFaceMessage () : base ()
		{}
	}
}
