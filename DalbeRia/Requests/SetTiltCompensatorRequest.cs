/*
 * DeviceRequest subtype 5510 whose only field is the turn_on boolean.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class SetTiltCompensatorRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public bool turn_on;
	}
}
