/*
 * Handles a connect request. It creates a device from the driver path and driver name in the
 * request and forwards the device's log messages to the shared logger. It then opens the
 * connection that the request's connection type selects, registers the device for streaming and
 * replies with the device's ID. Any exception becomes an error reply that carries the exception
 * message.
 */
using System;
using DalbeRia.Replies;
using Calvenor;
using DalbeRia.Requests;

namespace BrimetoServer.Requests
{
    public class ConnectToDeviceRequest : Request<DalbeRia.Requests.ConnectToDeviceRequest>
    {
        public ConnectToDeviceRequest(DalbeRia.Requests.ConnectToDeviceRequest req)
            : base(req)
        {

        }

        public override DalbeRia.Replies.Reply Run()
        {
            try
            {
                BrimetoDevice device = BrimetoDevice.CreateDevice(_data.DriverPath, _data.DriverName);

                // A null device gives a plain failure reply with no error message.
                if (device == null)
                {
                    return new ConnectToDeviceReply { Ok = false };
                }

                device.MessageLogged += (msg, error) => { Logger.Instance.Log(msg, error); };

                // A connection type that matches none of these branches opens no connection, but
                // the device is still registered and reported as Ok.
                if (_data.ConnectionType == ConnectionType.USB)
                {
                    device.ConnectUSB();
                }

                else if (_data.ConnectionType == ConnectionType.Bluetooth)
                {
                    device.ConnectBluetooth(_data.port);
                }
                else if (_data.ConnectionType == ConnectionType.BluetoothSocket)
                {
                    device.ConnectBluetoothSocket(_data.address);
                }
                else if (_data.ConnectionType == ConnectionType.BluetoothRadio)
                {
                    device.ConnectBluetoothRadio(_data.port, _data.channel, _data.network_id);
                }
                else if (_data.ConnectionType == ConnectionType.BluetoothRadioSocket)
                {
                    device.ConnectBluetoothRadioSocket(_data.address, _data.channel, _data.network_id);
                }
                else if (_data.ConnectionType == ConnectionType.SingleRadio)
                {
                    device.ConnectRadio(_data.port, _data.channel, _data.network_id);
                }

                // The streaming manager ignores a device it already holds in its set, so a
                // repeated registration adds no second handler.
                StreamingManager.Instance.HandleDevice(device);

                return new ConnectToDeviceReply() { Ok = true, device_id = device.ID };
            }
            catch (Exception ex)
            {
                return Reply.Error(ex.Message);
            }
        }
    }
}
