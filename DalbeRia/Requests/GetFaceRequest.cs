/*
 * Parameterless DeviceRequest subtype, sent on the wire under number 5519.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class GetFaceRequest : DeviceRequest
	{
	}
}
