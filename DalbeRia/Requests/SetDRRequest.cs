/*
 * Parameterless DeviceRequest subtype, carried on the wire as number 5502.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class SetDRRequest : DeviceRequest
	{
	}
}
