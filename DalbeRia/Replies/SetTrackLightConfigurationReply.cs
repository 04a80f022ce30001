/*
 * Protobuf reply that adds nothing beyond the inherited result.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class SetTrackLightConfigurationReply : Reply
	{
	}
}
