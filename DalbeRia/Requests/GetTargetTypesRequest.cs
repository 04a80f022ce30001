/*
 * Parameterless DeviceRequest subtype, sent on the wire under number 5514.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetTargetTypesRequest : DeviceRequest
	{
	}
}
