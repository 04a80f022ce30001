/*
 * DeviceRequest subtype 5515 carrying a single integer tracking mode value.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class StartTrackingRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public int tracking_mode;
	}
}
