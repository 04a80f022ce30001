/*
 * Parameterless DeviceRequest subtype, sent on the wire under number 5536.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetSensorModelNameRequest : DeviceRequest
	{
	}
}
