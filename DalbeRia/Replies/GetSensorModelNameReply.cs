/*
 * Protobuf reply that identifies the sensor through four string fields, among them the serial
 * number and firmware.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetSensorModelNameReply : Reply
	{
		[ProtoMember(1)]
		public string model;

		[ProtoMember(2)]
		public string name;

		[ProtoMember(3)]
		public string serial_number;

		[ProtoMember(4)]
		public string firmware;
	}
}
