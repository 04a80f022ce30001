/*
 * Protobuf reply that returns the track light state as one string.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetTrackLightStateReply : Reply
	{
		[ProtoMember(1)]
		public string light_state;
	}
}
