/*
 * DeviceRequest subtype 5517 carrying a single measurement type string.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class BeginMeasureRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public string measurement_type;
	}
}
