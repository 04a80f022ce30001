/*
 * Parameterless DeviceRequest subtype, identified on the wire by number 5526.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetTiltObservationsRequest : DeviceRequest
	{
	}
}
