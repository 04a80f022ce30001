/*
 * Protobuf reply that returns the face as a single string at tag 1.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetFaceReply : Reply
	{
		[ProtoMember(1)]
		public string face;
	}
}
