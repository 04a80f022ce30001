/*
 * Protobuf contract for a power source's identity, level and battery and charging states, nested
 * in GetPowerSourceReply.
 */
namespace DalbeRia.Data
{
	using ProtoBuf;

	[ProtoContract]
	public class PowerSourceInfo
	{
		[ProtoMember(1)]
		public string type;

		[ProtoMember(2)]
		public string name;

		[ProtoMember(3)]
		public int level;

		[ProtoMember(4)]
		public string battery_state;

		[ProtoMember(5)]
		public string charging_state;
	}
}
