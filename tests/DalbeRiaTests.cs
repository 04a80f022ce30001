/*
 * Round-trips requests, replies and stream messages through protobuf-net with a fixed 32-bit
 * length prefix. Each is serialised through its base type, and the tests check that the concrete
 * subtype and its fields come back.
 */
using System.IO;
using DalbeRia;
using DalbeRia.Replies;
using DalbeRia.Requests;
using DalbeRia.StreamMessages;
using ProtoBuf;
using Xunit;

// Registers the wire subtypes once for the whole test run, as the server does at its start.
public static class Wire
{
    /// <summary>
    /// The static constructor runs once, on first use of the class, so calling Ready or RoundTrip
    /// registers the subtypes before any serialising.
    /// </summary>
    static Wire() { RequestRegistration.Register(); }

    public static void Ready() { }

    public static T RoundTrip<T>(T value)
    {
        using (var ms = new MemoryStream())
        {
            // Serialising through the base type T writes the subtype information that Register set
            // up; that is what lets the later casts to the concrete type succeed.
            Serializer.SerializeWithLengthPrefix(ms, value, PrefixStyle.Fixed32);
            ms.Position = 0;
            return Serializer.DeserializeWithLengthPrefix<T>(ms, PrefixStyle.Fixed32);
        }
    }
}

public class DalbeRiaTests
{
    [Fact]
    public void MessagesRoundTripAsTheirSubtype()
    {
        var request = (SetTargetTypeRequest)Wire.RoundTrip<DeviceRequest>(new SetTargetTypeRequest { DeviceID = 3, target_type_int = 7, prism_channel_id = 2, working_mode = 1 });
        Assert.Equal(3, request.DeviceID);
        Assert.Equal(7, request.target_type_int);
        Assert.Equal(1, request.working_mode);

        var connect = (ConnectToDeviceRequest)Wire.RoundTrip<DeviceRequest>(new ConnectToDeviceRequest { DriverPath = "d.dll", ConnectionType = ConnectionType.BluetoothRadioSocket, address = "a" });
        Assert.Equal("Connect to device", connect.Name);
        Assert.Equal(ConnectionType.BluetoothRadioSocket, connect.ConnectionType);

        var reply = (MeasureReply)Wire.RoundTrip<Reply>(new MeasureReply { Ok = true, ha = 1.5, va = 2.5, sd = null });
        Assert.True(reply.Ok);
        Assert.Equal(2.5, reply.va);
        // A null sd comes back as null, not as zero.
        Assert.Null(reply.sd);

        var message = (TrackingMeasureMessage)Wire.RoundTrip<StreamMessage>(new TrackingMeasureMessage { ha = 4, sd = 9, tracking_state = "Tracking" });
        Assert.Equal(9, message.sd);
        Assert.Equal("Tracking", message.tracking_state);
        // Ok was never set yet comes back true.
        Assert.True(message.Ok);
    }
}
