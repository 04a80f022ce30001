/*
 * StreamMessage subtype 5004 with no fields beyond those of the base.
 */
using ProtoBuf;

namespace DalbeRia.StreamMessages
{
	[ProtoContract]
	public class TargetChangedMessage : StreamMessage
	{
		public TargetChangedMessage () : base ()
		{}
	}
}
