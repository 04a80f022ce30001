/*
 * Protobuf reply that returns the joystick turn types in one string field.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetSupportedJoystickTurnTypesReply : Reply
	{
		[ProtoMember(1)]
		public string turntypes;
	}
}
