/*
 * Parameterless DeviceRequest subtype, identified on the wire by number 5540.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetLostTargetFollowTimesRequest : DeviceRequest
	{
	}
}
