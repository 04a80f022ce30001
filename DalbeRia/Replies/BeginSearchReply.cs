/*
 * Protobuf reply adding no fields to Reply.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class BeginSearchReply : Reply
	{
	}
}
