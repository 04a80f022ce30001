/*
 * Protobuf reply that returns the search types as one string, not as a repeated field.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetSearchTypeListReply : Reply
	{
		[ProtoMember(1)]
		public string search_type_list;
	}
}
