/*
 * DeviceRequest subtype 5539 carrying minimum and maximum range doubles plus an integer
 * use_weak_signal.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class SetDRRangesRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public double minimum_range;
		[ProtoMember(2)]
		public double maximum_range;
		[ProtoMember(3)]
		public int use_weak_signal;
	}
}
