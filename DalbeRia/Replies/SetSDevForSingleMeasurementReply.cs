/*
 * Protobuf reply with no payload beyond the success flag and error message.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class SetSDevForSingleMeasurementReply : Reply
	{
	}
}
