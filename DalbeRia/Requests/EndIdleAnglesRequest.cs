/*
 * Parameterless DeviceRequest subtype, identified on the wire by number 5504.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class EndIdleAnglesRequest : DeviceRequest
	{
	}
}
