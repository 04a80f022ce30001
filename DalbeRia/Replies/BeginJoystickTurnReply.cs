/*
 * Protobuf reply that adds nothing to the Reply base contract.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class BeginJoystickTurnReply : Reply
	{
	}
}
