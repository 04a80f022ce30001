/*
 * DeviceRequest subtype 5543 carrying a turn type string and an integer speed.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class BeginJoystickTurnRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public string turn_type;
		[ProtoMember(2)]
		public int speed;
	}
}
