/*
 * Parameterless DeviceRequest subtype, carried on the wire as number 5534.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class BeginChangeFaceRequest : DeviceRequest
	{
	}
}
