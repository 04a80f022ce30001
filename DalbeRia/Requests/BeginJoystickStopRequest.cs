/*
 * Parameterless DeviceRequest subtype, identified on the wire by number 5544.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class BeginJoystickStopRequest : DeviceRequest
	{
	}
}
