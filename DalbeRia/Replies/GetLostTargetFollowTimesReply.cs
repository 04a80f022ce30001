/*
 * Protobuf reply that returns lower and upper time bounds as doubles.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetLostTargetFollowTimesReply : Reply
	{
		[ProtoMember(1)]
		public double minimum_time;

		[ProtoMember(2)]
		public double maximum_time;
	}
}
