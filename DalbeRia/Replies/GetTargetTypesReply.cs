/*
 * Protobuf reply that returns the target types as a single string field.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetTargetTypesReply : Reply
	{
		[ProtoMember(1)]
		public string target_type_list;
	}
}
