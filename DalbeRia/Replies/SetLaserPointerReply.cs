/*
 * Protobuf reply with no payload of its own.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class SetLaserPointerReply : Reply
	{
	}
}
