/*
 * Parameterless DeviceRequest subtype, identified on the wire by number 5530.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetRelativeSearchRangeListRequest : DeviceRequest
	{
	}
}
