/*
 * Protobuf reply that inherits everything from Reply and adds nothing.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class BeginChangeFaceReply : Reply
	{
	}
}
