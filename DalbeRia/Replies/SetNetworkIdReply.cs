/*
 * Protobuf reply with no fields beyond those of Reply.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class SetNetworkIdReply : Reply
	{
	}
}
