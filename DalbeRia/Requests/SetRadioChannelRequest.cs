/*
 * DeviceRequest subtype 5523 carrying a single integer channel number.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class SetRadioChannelRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public int channel;
	}
}
