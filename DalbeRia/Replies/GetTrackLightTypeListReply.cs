/*
 * Protobuf reply that returns the track light types as a single string.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetTrackLightTypeListReply : Reply
	{
		[ProtoMember(1)]
		public string track_light_type_list;
	}
}
