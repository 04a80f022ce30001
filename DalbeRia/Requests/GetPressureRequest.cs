/*
 * Parameterless DeviceRequest subtype, sent on the wire under number 5537.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetPressureRequest : DeviceRequest
	{
	}
}
