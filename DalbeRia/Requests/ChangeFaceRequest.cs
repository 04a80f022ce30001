/*
 * Parameterless DeviceRequest subtype, sent on the wire under number 5518.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class ChangeFaceRequest : DeviceRequest
	{
	}
}
