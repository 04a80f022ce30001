/*
 * Protobuf reply that returns two tilt readings as doubles, one for each axis.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class GetTiltObservationsReply : Reply
	{
		[ProtoMember(1)]
		public double sighting_axis;

		[ProtoMember(2)]
		public double trunion_axis;
	}
}
