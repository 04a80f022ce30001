/*
 * Protobuf reply adding no fields, so only Ok and ErrorMessage apply.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class SetLostTargetFollowTimeReply : Reply
	{
	}
}
