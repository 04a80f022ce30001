/*
 * Parameterless DeviceRequest subtype, sent on the wire under number 5516.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class StopTrackingRequest : DeviceRequest
	{
	}
}
