/*
 * Protobuf reply with no fields of its own beyond those of Reply.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class BeginCancelSearchReply : Reply
	{
	}
}
