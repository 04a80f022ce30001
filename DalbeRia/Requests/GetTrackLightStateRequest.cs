/*
 * Parameterless DeviceRequest subtype, carried on the wire as number 5532.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetTrackLightStateRequest : DeviceRequest
	{
	}
}
