/*
 * Protobuf reply that adds nothing to the Reply base.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class SetRadioChannelReply : Reply
	{
	}
}
