/*
 * Base protobuf request that carries a device id and a name set when the object is constructed.
 */
namespace DalbeRia.Requests
{
	using ProtoBuf;
	
	[ProtoContract]
	public class DeviceRequest
	{
		[ProtoMember(1)]
		public int DeviceID { get; set; }

		[ProtoMember(2)]
		public string Name { get; private set;}

		public DeviceRequest() { }
		
		/// <summary>
		/// The Name setter is private, so code outside this class sets Name only through this
		/// constructor.
		/// </summary>
		public DeviceRequest(string name)
		{
			Name = name;
		}
	}
}
