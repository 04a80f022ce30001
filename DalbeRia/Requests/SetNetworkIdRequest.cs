/*
 * DeviceRequest subtype 5524 carrying a single integer network id.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class SetNetworkIdRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public int networkid;
	}
}
