/*
 * DeviceRequest subtype 5501 carrying a single measurement type string.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class MeasureRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public string measurement_type;
	}
}
