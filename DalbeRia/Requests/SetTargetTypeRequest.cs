/*
 * DeviceRequest subtype 5511 sending target type, prism channel id and working mode as integers.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class SetTargetTypeRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public int target_type_int;
		[ProtoMember(2)]
		public int prism_channel_id;
		[ProtoMember(3)]
		public int working_mode;
	}
}
