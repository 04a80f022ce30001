/*
 * Parameterless DeviceRequest subtype, identified on the wire by number 5522.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class JoystickStopRequest : DeviceRequest
	{
	}
}
