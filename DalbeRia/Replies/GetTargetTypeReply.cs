/*
 * Protobuf reply that gives the target type as an integer together with a prism channel id.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetTargetTypeReply : Reply
	{
		[ProtoMember(1)]
		public int target_type_int;

		[ProtoMember(2)]
		public int prism_channel_id;
	}
}
