/*
 * Protobuf reply that adds nothing to the Reply contract.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class SetDRReply : Reply
	{
	}
}
