/*
 * Parameterless DeviceRequest subtype, carried on the wire as number 5513.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetTargetTypeRequest : DeviceRequest
	{
	}
}
