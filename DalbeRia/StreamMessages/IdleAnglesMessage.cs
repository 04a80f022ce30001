/*
 * StreamMessage subtype 5000 adding ha and va; the base constructor stamps time and Ok.
 */
using ProtoBuf;

namespace DalbeRia.StreamMessages
{
	[ProtoContract]
	public class IdleAnglesMessage : StreamMessage
	{
		[ProtoMember(1)]
		public double ha;
		[ProtoMember(2)]
		public double va;
		public IdleAnglesMessage () : base ()
		{}
	}
}
