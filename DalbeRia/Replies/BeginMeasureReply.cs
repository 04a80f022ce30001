/*
 * Protobuf reply with no payload beyond Ok and ErrorMessage.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class BeginMeasureReply : Reply
	{
	}
}
