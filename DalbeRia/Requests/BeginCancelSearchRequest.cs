/*
 * Parameterless DeviceRequest subtype, identified on the wire by number 5535.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class BeginCancelSearchRequest : DeviceRequest
	{
	}
}
