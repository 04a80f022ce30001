/*
 * Parameterless DeviceRequest subtype, carried on the wire as number 5507.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetPowerSourceRequest : DeviceRequest
	{
	}
}
