/*
 * Protobuf reply that adds no fields to Reply, so only its success flag and error message apply.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class BeginCancelMeasureReply : Reply
	{
	}
}
