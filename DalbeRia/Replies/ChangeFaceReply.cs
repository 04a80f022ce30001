/*
 * Protobuf reply that adds no fields; only Reply's result properties apply.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class ChangeFaceReply : Reply
	{
	}
}
