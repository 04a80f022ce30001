/*
 * DeviceRequest subtype 5512 carrying one double, sd, as field 1.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class SetSDevForSingleMeasurementRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public double sd;
	}
}
