/*
 * DeviceRequest subtype 5508 carrying the light state as a single string.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class SetTrackLightConfigurationRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public string light_state;
	}
}
