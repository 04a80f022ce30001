/*
 * Protobuf reply with a supported flag next to a pressure reading stored as a double.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetPressureReply : Reply
	{
		[ProtoMember(1)]
		public bool supported;

		[ProtoMember(2)]
		public double pressure;
	}
}
