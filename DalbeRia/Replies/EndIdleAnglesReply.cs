/*
 * Protobuf reply with no payload beyond the inherited success and error.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class EndIdleAnglesReply : Reply
	{
	}
}
