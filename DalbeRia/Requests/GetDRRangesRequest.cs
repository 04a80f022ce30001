/*
 * Parameterless DeviceRequest subtype, carried on the wire as number 5538.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetDRRangesRequest : DeviceRequest
	{
	}
}
