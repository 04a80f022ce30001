/*
 * Protobuf reply with no fields of its own, only the inherited result.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class BeginTurnToAngleReply : Reply
	{
	}
}
