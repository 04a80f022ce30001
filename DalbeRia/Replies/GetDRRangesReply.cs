/*
 * Protobuf reply that returns a minimum and a maximum range as doubles.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetDRRangesReply : Reply
	{
		[ProtoMember(1)]
		public double minimum_range;

		[ProtoMember(2)]
		public double maximum_range;
	}
}
