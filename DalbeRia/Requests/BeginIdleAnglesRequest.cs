/*
 * Parameterless DeviceRequest subtype, sent on the wire under number 5503.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class BeginIdleAnglesRequest : DeviceRequest
	{
	}
}
