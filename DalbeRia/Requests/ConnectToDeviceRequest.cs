/*
 * Protobuf request to connect through a named driver and path over a chosen ConnectionType, with
 * optional port, channel, network id and address.
 */
using ProtoBuf;

namespace DalbeRia.Requests
{
	[ProtoContract]
	public class ConnectToDeviceRequest : DeviceRequest
	{
		[ProtoMember(1)]
		public string DriverName { get; set; }

		[ProtoMember(2)]
		public string DriverPath { get; set; }

		[ProtoMember(3)]
		public ConnectionType ConnectionType;

		/// <summary>
		/// IsRequired=false marks these link settings as optional, so a connection type that needs
		/// none of them can omit them.
		/// </summary>
		[ProtoMember(4, IsRequired=false)]
		public int port;
		
		[ProtoMember(5, IsRequired=false)]
		public int channel;

		[ProtoMember(6, IsRequired=false)]
		public int network_id;

		[ProtoMember(7, IsRequired = false)]
		public string address;

		/// <summary>
		/// Fixes the inherited Name to a constant label; DeviceID keeps its default of 0 until the
		/// caller sets it.
		/// </summary>
		public ConnectToDeviceRequest()
			: base("Connect to device")
		{

		}
	}
}
