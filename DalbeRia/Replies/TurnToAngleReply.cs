/*
 * Protobuf reply with no fields beyond the inherited success and error.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class TurnToAngleReply :Reply
	{
	}
}
