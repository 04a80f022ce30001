/*
 * DeviceRequest subtype 5509 whose only field is the turn_on boolean.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class SetLaserPointerRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public bool turn_on;
	}
}
