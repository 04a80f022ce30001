/*
 * Protobuf reply with doubles ha and va and a nullable sd, so that a missing sd can be told apart
 * from zero.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class MeasureReply : Reply
	{
		[ProtoMember(2)]
		public double ha;

		[ProtoMember(3)]
		public double va;

		[ProtoMember(4)]
		public double? sd;
	}
}
