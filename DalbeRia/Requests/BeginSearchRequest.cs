/*
 * DeviceRequest subtype 5533 carrying two double angles, horz and vert.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class BeginSearchRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public double horz;
		[ProtoMember(2)]
		public double vert;
	}
}
