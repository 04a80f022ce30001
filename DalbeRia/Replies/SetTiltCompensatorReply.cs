/*
 * Protobuf reply with no fields of its own.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class SetTiltCompensatorReply : Reply
	{
	}
}
