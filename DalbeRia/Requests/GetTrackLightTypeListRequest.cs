/*
 * Parameterless DeviceRequest subtype, sent on the wire under number 5527.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetTrackLightTypeListRequest : DeviceRequest
	{
	}
}
