/*
 * DeviceRequest subtype 5541 carrying one follow time as a double.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class SetLostTargetFollowTimeRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public double follow_time;
	}
}
