/*
 * Parameterless DeviceRequest subtype, sent on the wire under number 5531.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class BeginCancelMeasureRequest : DeviceRequest
	{
	}
}
