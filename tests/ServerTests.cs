/*
 * Tests the request server against the simulated instrument driver. Most tests skip the sockets:
 * Handle calls the server's private HandleRequest through reflection, and Ok and Error set the
 * device id and assert success or failure. NewDevice connects a USB device and collects its stream
 * messages in a list that WaitFor polls. ServesAndStreamsOverZeroMq alone starts the server
 * executable under Mono and talks to it over REQ and SUB sockets with length-prefixed protobuf
 * frames. Each test makes its own devices, while all of them share the streaming manager started
 * in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Brimeto.Brasatec.Interfaces.RadioConfiguration;
using BrimetoServer;
using Calvenor;
using DalbeRia.Replies;
using DalbeRia.Requests;
using DalbeRia.StreamMessages;
using NetMQ;
using NetMQ.Sockets;
using ProtoBuf;
using Xunit;

public class ServerTests
{
    // Stream messages of the devices made here go out on a PUB socket, as in the running server.
    static ServerTests()
    {
        Wire.Ready();
        StreamingManager.Instance.Start(FreePort());
    }

    static int FreePort()
    {
        // Binding to port 0 lets the system pick a free port, which is read back before the
        // listener is released. The port is free at that moment but is not reserved.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // The server's own handling of one request, as its data thread runs it.
    static Reply Handle(DeviceRequest request)
    {
        try
        {
            return (Reply)typeof(DataServer).GetMethod("HandleRequest", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new DataServer(), new object[] { request });
        }
        catch (TargetInvocationException e)
        {
            // Invoke wraps any exception the server throws. Rethrowing the inner one lets tests
            // assert the server's own exception type and message.
            throw e.InnerException;
        }
    }

    static T Ok<T>(int device, DeviceRequest request) where T : Reply
    {
        request.DeviceID = device;
        var reply = Handle(request);
        // The server's error message becomes the assertion text, so a failed request shows why it
        // failed.
        Assert.True(reply.Ok, reply.ErrorMessage);
        return (T)reply;
    }

    static string Error(int device, DeviceRequest request)
    {
        request.DeviceID = device;
        var reply = Handle(request);
        Assert.False(reply.Ok);
        return reply.ErrorMessage;
    }

    static ConnectToDeviceRequest Connect(ConnectionType type, int port = 3)
    {
        // S1 shows that a Bluetooth request with port 0 is refused, so the default port 3 is what
        // lets the Bluetooth connections succeed.
        return new ConnectToDeviceRequest { DriverPath = CalvenorTests.DriverPath, DriverName = CalvenorTests.DriverName, ConnectionType = type, port = port, channel = 5, network_id = 7, address = "00:11:22:33:44:55" };
    }

    static int NewDevice(List<StreamMessage> messages = null)
    {
        // Connect requests go to device 0, and the reply carries the id that later requests must
        // use.
        var id = Ok<ConnectToDeviceReply>(0, Connect(ConnectionType.USB)).device_id;
        // Handlers may run on another thread, hence the lock shared with WaitFor.
        if (messages != null) BrimetoDevice.GetDevice(id).StreamMessageReady += m => { lock (messages) messages.Add(m); };
        return id;
    }

    static T WaitFor<T>(List<StreamMessage> messages, Func<T, bool> match = null) where T : StreamMessage
    {
        // Polls up to 100 times, 30 ms apart, so a message has about three seconds to arrive.
        for (var i = 0; i < 100; i++)
        {
            lock (messages)
            {
                // OfType also yields subclasses, so the exact-type check is what makes
                // WaitFor<StreamMessage> match only messages whose runtime type is StreamMessage
                // itself.
                var found = messages.OfType<T>().FirstOrDefault(m => m.GetType() == typeof(T) && (match == null || match(m)));
                if (found != null)
                {
                    // Clearing on a match drops every older message too, so the next WaitFor sees
                    // only messages that arrive after this one.
                    messages.Clear();
                    return found;
                }
            }
            Thread.Sleep(30);
        }
        throw new TimeoutException("No " + typeof(T).Name + " arrived");
    }

    static byte[] Frame<T>(T value)
    {
        using (var ms = new MemoryStream())
        {
            // Fixed32 writes a four-byte little-endian length before the protobuf body, which is
            // the framing the server reads on its request socket.
            Serializer.SerializeWithLengthPrefix(ms, value, PrefixStyle.Fixed32);
            return ms.ToArray();
        }
    }

    static T Parse<T>(byte[] frame)
    {
        return Serializer.DeserializeWithLengthPrefix<T>(new MemoryStream(frame), PrefixStyle.Fixed32);
    }

    [Fact]
    public void ServesAndStreamsOverZeroMq()
    {
        int requestPort = FreePort(), streamPort = FreePort();
        var exe = Path.Combine(Run.BinDir, "BrimetoServer.exe");
        // The server takes the request port and the stream port as its two arguments.
        using (var server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + requestPort + " " + streamPort) { UseShellExecute = false, RedirectStandardOutput = true }))
        using (var req = new RequestSocket())
        using (var sub = new SubscriberSocket())
        {
            try
            {
                sub.Connect("tcp://127.0.0.1:" + streamPort);
                // The subscription to every topic is made before the measurement begins, so the
                // one measurement message can be received.
                sub.SubscribeToAnyTopic();
                req.Connect("tcp://127.0.0.1:" + requestPort);
                Func<byte[], Reply> send = r =>
                {
                    req.SendFrame(r);
                    byte[] answer;
                    // A REQ socket alternates strictly between send and receive, so each send
                    // waits up to 20 s for its reply before the next request goes out.
                    Assert.True(req.TryReceiveFrameBytes(TimeSpan.FromSeconds(20), out answer), "no reply");
                    return Parse<Reply>(answer);
                };

                // A bad length prefix or a message that can't be read is refused, and the server serves on.
                Assert.Equal("The length prefix -1 does not fit the frame", send(new byte[] { 255, 255, 255, 255 }).ErrorMessage);
                // Prefix 1 promises a single byte, and that byte does not parse as a request.
                Assert.False(send(new byte[] { 1, 0, 0, 0, 255 }).Ok);
                var connected = (ConnectToDeviceReply)send(Frame<DeviceRequest>(Connect(ConnectionType.USB)));
                Assert.True(connected.Ok, connected.ErrorMessage);
                // Over the socket, an unknown device comes back as an error reply, whereas the
                // direct Handle call throws.
                Assert.Equal("Unknown device!", send(Frame<DeviceRequest>(new GetFaceRequest { DeviceID = -1 })).ErrorMessage);
                Assert.True(send(Frame<DeviceRequest>(new BeginMeasureRequest { DeviceID = connected.device_id, measurement_type = "Standard" })).Ok);

                List<byte[]> parts = null;
                Assert.True(sub.TryReceiveMultipartBytes(TimeSpan.FromSeconds(10), ref parts), "no stream message");
                // A stream message arrives as two frames: its type name as the topic, then the
                // framed message.
                Assert.Equal("MeasureMessage", System.Text.Encoding.UTF8.GetString(parts[0]));
                var measured = (MeasureMessage)Parse<StreamMessage>(parts[1]);
                Assert.Equal(25.432, measured.sd);
                Assert.Equal(Math.PI / 2, measured.va, 6);
            }
            finally
            {
                // Killing the server in finally stops the child process even when an assertion
                // fails, which frees its ports.
                server.Kill();
            }
        }
    }

    [Fact]
    public void S1_ConnectsByEachConnectionType()
    {
        // Every value of the enum must connect, and each new device starts on Face1.
        foreach (ConnectionType type in Enum.GetValues(typeof(ConnectionType)))
        {
            var id = Ok<ConnectToDeviceReply>(0, Connect(type)).device_id;
            Assert.Equal("Face1", Ok<GetFaceReply>(id, new GetFaceRequest()).face);
        }
        Assert.Equal("Connection:: A Bluetooth connection needs its connection parameter", Error(0, Connect(ConnectionType.Bluetooth, 0)));
        Assert.Equal("Unable to create driver!", Error(0, new ConnectToDeviceRequest { DriverPath = CalvenorTests.DriverPath, DriverName = "none" }));
    }

    [Fact]
    public void S2_MeasuresOnceToThePrecisionAsked()
    {
        var id = NewDevice();
        Assert.Equal(25.432, Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "Standard" }).sd);
        // With sd = 0.1 the simulated 25.432 comes back rounded to one decimal, 25.4, and the
        // coarser sd = 50 still gives 25.4.
        Ok<Reply>(id, new SetSDevForSingleMeasurementRequest { sd = 0.1 });
        var reply = Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "DistanceOnly" });
        Assert.Equal(25.4, reply.sd);
        Assert.Equal(0, reply.ha);
        Ok<Reply>(id, new SetSDevForSingleMeasurementRequest { sd = 50 });
        Assert.Equal(25.4, Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "DistanceOnly" }).sd);
        Assert.Null(Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "AnglesOnly" }).sd);
        // measurement_type is parsed as an enum name; this is the message Enum.Parse gives for an
        // unknown name.
        Assert.Equal("Requested value 'Bogus' was not found.", Error(id, new MeasureRequest { measurement_type = "Bogus" }));
    }

    [Fact]
    public void S3_MeasuresAsynchronouslyAndCancels()
    {
        var messages = new List<StreamMessage>();
        var id = NewDevice(messages);
        Ok<Reply>(id, new BeginMeasureRequest { measurement_type = "Standard" });
        Assert.Equal(25.432, WaitFor<MeasureMessage>(messages).sd);
        Ok<Reply>(id, new BeginMeasureRequest { measurement_type = "Standard" });
        // While the second asynchronous measurement is running, a synchronous one is refused with
        // SensorBusy.
        Assert.StartsWith("SensorBusy", Error(id, new MeasureRequest { measurement_type = "Standard" }));
        Ok<Reply>(id, new BeginCancelMeasureRequest());
        // The cancelled measurement still ends with a MeasureMessage, but that message is marked
        // not Ok.
        Assert.False(WaitFor<MeasureMessage>(messages).Ok);
    }

    [Fact]
    public void S4_SetsTargets()
    {
        var messages = new List<StreamMessage>();
        var id = NewDevice(messages);
        Assert.Contains("\"BrimetoPrism\"", Ok<GetTargetTypesReply>(id, new GetTargetTypesRequest()).target_type_list);
        Ok<Reply>(id, new SetTargetTypeRequest { target_type_int = 5, prism_channel_id = 4, working_mode = 2 });
        var target = Ok<GetTargetTypeReply>(id, new GetTargetTypeRequest());
        Assert.Equal(5, target.target_type_int);
        Assert.Equal(4, target.prism_channel_id);
        // Prism channel 99 is refused for target type 5, while channel 4 was accepted.
        Assert.StartsWith("WrongTargetId", Error(id, new SetTargetTypeRequest { target_type_int = 5, prism_channel_id = 99 }));
        Ok<Reply>(id, new SetDRRequest());
        Assert.Equal("Unlocked", WaitFor<TargetChangedMessage>(messages).target_state);
        Ok<Reply>(id, new SetLaserPointerRequest { turn_on = true });
        var ranges = Ok<GetDRRangesReply>(id, new GetDRRangesRequest());
        Assert.Equal(2000, ranges.maximum_range);
        Ok<Reply>(id, new SetDRRangesRequest { minimum_range = 30, maximum_range = 100, use_weak_signal = 1 });
        // The simulated distance 25.432 lies below the new minimum of 30, so a standard
        // measurement fails with WrongTargetDistance.
        Assert.StartsWith("WrongTargetDistance", Error(id, new MeasureRequest { measurement_type = "Standard" }));
        // A minimum of 0.1 is refused, although 30 was accepted.
        Assert.Equal("DRSearchRangeMin has an invalid value", Error(id, new SetDRRangesRequest { minimum_range = 0.1, maximum_range = 100 }));
    }

    [Fact]
    public void S5_StreamsTrackingAndIdleAngles()
    {
        var messages = new List<StreamMessage>();
        var id = NewDevice(messages);
        Ok<Reply>(id, new StartTrackingRequest { tracking_mode = 1 });
        var tracked = WaitFor<TrackingMeasureMessage>(messages);
        Assert.Equal("Tracking", tracked.tracking_state);
        Assert.Equal(25.432, tracked.sd);
        Ok<Reply>(id, new StopTrackingRequest());
        // Tracking mode 9 is unsupported, while mode 1 started tracking above.
        Assert.StartsWith("OperationNotSupported", Error(id, new StartTrackingRequest { tracking_mode = 9 }));
        Ok<Reply>(id, new TurnToAngleRequest { horz = 0.5, vert = 1.5 });
        Ok<Reply>(id, new BeginIdleAnglesRequest());
        var idle = WaitFor<IdleAnglesMessage>(messages);
        // Idle angles report the horizontal angle set by TurnToAngle, 0.5, to six places.
        Assert.Equal(0.5, idle.ha, 6);
        Assert.Equal("NotTracking", idle.tracking_state);
        Ok<Reply>(id, new EndIdleAnglesRequest());
    }

    [Fact]
    public void S6_ReportsInstrumentState()
    {
        var id = NewDevice();
        var power = Ok<GetPowerSourceReply>(id, new GetPowerSourceRequest()).power_source;
        Assert.Equal("external", power.type);
        // A Bluetooth device reports internal power at level 87, where the USB device reports
        // external power.
        var bluetooth = Ok<ConnectToDeviceReply>(0, Connect(ConnectionType.Bluetooth)).device_id;
        power = Ok<GetPowerSourceReply>(bluetooth, new GetPowerSourceRequest()).power_source;
        Assert.Equal("internal", power.type);
        Assert.Equal(87, power.level);
        Assert.Equal("Normal", power.battery_state);
        var model = Ok<GetSensorModelNameReply>(id, new GetSensorModelNameRequest());
        Assert.Equal("SIM-1", model.model);
        Assert.StartsWith("S", model.serial_number);
        var pressure = Ok<GetPressureReply>(id, new GetPressureRequest());
        Assert.True(pressure.supported);
        Assert.Equal(1013.25, pressure.pressure);
        var tilt = Ok<GetTiltObservationsReply>(id, new GetTiltObservationsRequest());
        Ok<Reply>(id, new SetTiltCompensatorRequest { turn_on = false });
        // With the compensator off, the vertical angle includes the tilt: π/2 plus
        // tilt.sighting_axis. Turning it back on gives π/2 to nine places.
        Assert.Equal(Math.PI / 2 + tilt.sighting_axis, Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "AnglesOnly" }).va, 9);
        Ok<Reply>(id, new SetTiltCompensatorRequest { turn_on = true });
        Assert.Equal(Math.PI / 2, Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "AnglesOnly" }).va, 9);
    }

    [Fact]
    public void S7_SwitchesTheTrackLight()
    {
        var id = NewDevice();
        Assert.Equal("\"Off\" \"On\" \"Blinking\" ", Ok<GetTrackLightTypeListReply>(id, new GetTrackLightTypeListRequest()).track_light_type_list);
        Ok<Reply>(id, new SetTrackLightConfigurationRequest { light_state = "On" });
        Assert.Equal("On", Ok<GetTrackLightStateReply>(id, new GetTrackLightStateRequest()).light_state);
        // A light state outside the listed ones reads back as Off.
        Ok<Reply>(id, new SetTrackLightConfigurationRequest { light_state = "anything" });
        Assert.Equal("Off", Ok<GetTrackLightStateReply>(id, new GetTrackLightStateRequest()).light_state);
    }

    [Fact]
    public void S8_ChangesFace()
    {
        var messages = new List<StreamMessage>();
        var id = NewDevice(messages);
        Ok<Reply>(id, new ChangeFaceRequest());
        Assert.Equal("Face2", Ok<GetFaceReply>(id, new GetFaceRequest()).face);
        // After the face change, the horizontal angle reads π.
        Assert.Equal(Math.PI, Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "AnglesOnly" }).ha, 9);
        Ok<Reply>(id, new BeginChangeFaceRequest());
        WaitFor<ChangeFaceMessage>(messages);
        Assert.Equal("Face1", Ok<GetFaceReply>(id, new GetFaceRequest()).face);
    }

    [Fact]
    public void S9_TurnsAndMovesByJoystick()
    {
        var messages = new List<StreamMessage>();
        var id = NewDevice(messages);
        Ok<Reply>(id, new TurnToAngleRequest { horz = 1, vert = 1.4 });
        Assert.Equal(1.4, Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "AnglesOnly" }).va, 9);
        Ok<Reply>(id, new BeginTurnToAngleRequest { horz = 2, vert = 1.5 });
        // The turn's completion is signalled by a message of the base StreamMessage type, which
        // WaitFor matches exactly.
        WaitFor<StreamMessage>(messages);
        Assert.Equal(2, Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "AnglesOnly" }).ha, 9);

        Assert.Equal("\"DirectionPreset\" ", Ok<GetSupportedJoystickTurnTypesReply>(id, new GetSupportedJoystickTurnTypesRequest()).turntypes);
        Ok<Reply>(id, new JoystickTurnRequest { turn_type = "Right", speed = 100 });
        Thread.Sleep(100);
        Ok<Reply>(id, new JoystickStopRequest());
        var ha = Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "AnglesOnly" }).ha;
        // Starting from ha = 2, turning right at speed 100 for about 100 ms must move ha into the
        // range 2.02 to 2.5.
        Assert.InRange(ha, 2.02, 2.5);
        Ok<Reply>(id, new BeginJoystickTurnRequest { turn_type = "Down", speed = 100 });
        WaitFor<StreamMessage>(messages);
        Thread.Sleep(100);
        Ok<Reply>(id, new BeginJoystickStopRequest());
        WaitFor<StreamMessage>(messages);
        var stopped = Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "AnglesOnly" });
        // The Down turn changes only the vertical angle: ha stays where the Right turn left it,
        // and va rises from 1.5 into the range 1.52 to 2.
        Assert.Equal(ha, stopped.ha, 9);
        Assert.InRange(stopped.va, 1.52, 2);
        // Speed 100 is accepted above, but 101 is outside the valid range.
        Assert.Equal("Speed has an invalid value", Error(id, new JoystickTurnRequest { turn_type = "Up", speed = 101 }));
    }

    [Fact]
    public void S10_SearchesForThePrism()
    {
        var messages = new List<StreamMessage>();
        var id = NewDevice(messages);
        Assert.Equal("\"RelativeHorizontalVerticalAngles\" ", Ok<GetSearchTypeListReply>(id, new GetSearchTypeListRequest()).search_type_list);
        Assert.Equal(Math.PI, Ok<GetRelativeSearchRangeListReply>(id, new GetRelativeSearchRangeListRequest()).horizontal_angle_maximum);
        // Before target type 5 with prism channel 1 is set, the search reports NoTarget.
        Assert.StartsWith("NoTarget", Error(id, new SearchRequest { horz = 0.5, vert = 0.1 }));
        // A horizontal range of 4 exceeds the π maximum reported above and is refused.
        Assert.Equal("HorizontalAngle has an invalid value", Error(id, new SearchRequest { horz = 4, vert = 0.1 }));
        Ok<Reply>(id, new SetTargetTypeRequest { target_type_int = 5, prism_channel_id = 1 });
        Ok<Reply>(id, new SearchRequest { horz = 1.3, vert = 0.1 });
        var found = Ok<MeasureReply>(id, new MeasureRequest { measurement_type = "AnglesOnly" });
        // The search with ranges 1.3 and 0.1 leaves the instrument at ha 1.2 and va 1.55.
        Assert.Equal(1.2, found.ha, 9);
        Assert.Equal(1.55, found.va, 9);

        Ok<Reply>(id, new TurnToAngleRequest { horz = 1, vert = 1.5 });
        Ok<Reply>(id, new BeginSearchRequest { horz = 0.5, vert = 0.1 });
        // The asynchronous search ends with a base StreamMessage whose target_state is Locked.
        Assert.Equal("Locked", WaitFor<StreamMessage>(messages).target_state);
        Ok<Reply>(id, new BeginSearchRequest { horz = 0.5, vert = 0.1 });
        Ok<Reply>(id, new BeginCancelSearchRequest());
        // After the cancel, WaitFor skips any Ok messages and takes the failed one that reports
        // the cancellation.
        Assert.Contains("canceled", WaitFor<StreamMessage>(messages, m => !m.Ok).ErrorMessage);
    }

    [Fact]
    public void S11_S12_ConfiguresRadioAndTargetAiming()
    {
        var id = NewDevice();
        Ok<Reply>(id, new SetRadioChannelRequest { channel = 4 });
        Ok<Reply>(id, new SetNetworkIdRequest { networkid = 9 });
        // Reads the device's private _sensor field to check that the channel and network id
        // reached the sensor's radio configuration, since no reply reports them.
        var radio = ((IBrasatecRadioConfiguration)typeof(BrimetoDevice).GetField("_sensor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(BrimetoDevice.GetDevice(id))).CreateRadioConfiguration(RadioMode.Transceiver);
        Assert.Equal(4, radio.Channel);
        Assert.Equal(9, radio.NetworkId);
        var times = Ok<GetLostTargetFollowTimesReply>(id, new GetLostTargetFollowTimesRequest());
        Assert.Equal(0, times.minimum_time);
        // Follow times range from 0 to 60, so 5 is accepted and 61 refused.
        Assert.Equal(60, times.maximum_time);
        Ok<Reply>(id, new SetLostTargetFollowTimeRequest { follow_time = 5 });
        Assert.Equal("LostTargetFollowTime has an invalid value", Error(id, new SetLostTargetFollowTimeRequest { follow_time = 61 }));
    }

    /// <summary>
    /// A request type the server has no handler for.
    /// </summary>
    public class UnheardOfRequest : DeviceRequest { }

    [Fact]
    public void UnknownDevicesAndMethodsAreRefused()
    {
        var id = NewDevice();
        // Called directly, both refusals are thrown as plain Exception rather than returned as
        // error replies.
        Assert.Equal("Unknown device!", Assert.Throws<Exception>(() => Handle(new GetFaceRequest { DeviceID = 12345 })).Message);
        Assert.Equal("Invalid method", Assert.Throws<Exception>(() => Handle(new UnheardOfRequest { DeviceID = id })).Message);
    }
}
