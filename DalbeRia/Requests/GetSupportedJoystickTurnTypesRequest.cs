/*
 * Parameterless DeviceRequest subtype, identified on the wire by number 5520.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetSupportedJoystickTurnTypesRequest : DeviceRequest
	{
	}
}
