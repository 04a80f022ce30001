/*
 * Parameterless DeviceRequest subtype, carried on the wire as number 5529.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetSearchTypeListRequest : DeviceRequest
	{
	}
}
