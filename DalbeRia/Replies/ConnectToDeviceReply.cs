/*
 * Protobuf reply that adds one integer, device_id, at tag 1, to Reply.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class ConnectToDeviceReply : Reply
	{
		[ProtoMember(1)]
		public int device_id;
	}
}
