/*
 * Protobuf reply with no fields beyond the success flag and error message of Reply.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class BeginJoystickStopReply : Reply
	{
	}
}
