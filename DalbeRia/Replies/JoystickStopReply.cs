/*
 * Protobuf reply that adds no fields to Reply.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class JoystickStopReply : Reply
	{
	}
}
