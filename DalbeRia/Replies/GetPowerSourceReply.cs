/*
 * Protobuf reply that nests one PowerSourceInfo message as its only field, at tag 1.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	using DalbeRia.Data;
	
	[ProtoContract]
	public class GetPowerSourceReply : Reply
	{
		[ProtoMember(1)]
		public PowerSourceInfo power_source;
	}
}
