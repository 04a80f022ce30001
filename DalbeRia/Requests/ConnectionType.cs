/*
 * Six connection kinds, numbered 0 to 5 in declaration order, so reordering them changes the
 * serialized values.
 */
namespace DalbeRia.Requests
{
	public enum ConnectionType
	{
		USB,
		Bluetooth,
		BluetoothRadio,
		SingleRadio,
		BluetoothSocket,
		BluetoothRadioSocket
	}
}
