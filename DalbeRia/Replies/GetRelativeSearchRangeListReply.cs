/*
 * Protobuf reply that gives horizontal and vertical angle bounds, each as a minimum and a maximum
 * double, at tags 1 to 4.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetRelativeSearchRangeListReply : Reply
	{
		[ProtoMember(1)]
		public double horizontal_angle_minimum;

		[ProtoMember(2)]
		public double horizontal_angle_maximum;

		[ProtoMember(3)]
		public double vertical_angle_minimum;

		[ProtoMember(4)]
		public double vertical_angle_maximum;
	}
}
