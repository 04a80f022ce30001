/*
 * Tests for the device wrapper over the total-station SDK. Licensing calls are refused, and SDK
 * exceptions come back as plain exceptions whose message starts with a category name and then '::
 * '. Devices are created from a simulated driver in the test binaries folder, registered by ID,
 * and must be connected before any operation.
 */
using System;
using System.IO;
using Brimeto.Brasatec;
using Brimeto.Brasatec.Connection;
using Brimeto.Brasatec.Interfaces.TotalStation.Observations;
using Brimeto.Brasatec.Interfaces.TotalStation.Targets;
using Calvenor;
using Xunit;

public class CalvenorTests
{
    /// <summary>
    /// Assembly holding the simulated driver; DriverName picks the driver inside it by name.
    /// </summary>
    public static readonly string DriverPath = Path.Combine(Run.BinDir, "SimulatedDriver.dll");
    public const string DriverName = "Simulated Total Station";

    [Fact]
    public void LicensingIsRefused()
    {
        // Both licensing entry points throw UnauthorizedAccessException, and the step-by-step one
        // must not create the file it is given.
        Assert.Contains("refused", Assert.Throws<UnauthorizedAccessException>(() => Licensing.LicenseOnline()).Message);
        var file = Path.Combine(Run.TempDir(), "licence.txt");
        Assert.Throws<UnauthorizedAccessException>(() => Licensing.StepByStepLicensing(file));
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void SdkExceptionsBecomeMessages()
    {
        // Each case pairs an exception with the category its message must start with.
        // InvalidMeasurementException is categorised by its three flags, and all false gives
        // 'unknown error'. Argument exceptions are described by parameter name, and a message
        // already reading Locked:OnTargetChanged is kept. Any other type gives 'Unknown exception
        // type' with its full type name and message.
        var cases = new[]
        {
            Tuple.Create<Exception, string>(new NoTargetException("m"), "NoTarget"),
            Tuple.Create<Exception, string>(new NotConnectedException(), "NotConnected"),
            Tuple.Create<Exception, string>(new SensorBusyException("m"), "SensorBusy"),
            Tuple.Create<Exception, string>(new Brimeto.Brasatec.OperationCanceledException("Canceled"), "Canceled"),
            Tuple.Create<Exception, string>(new OperationNotSupportedException("m"), "OperationNotSupported"),
            Tuple.Create<Exception, string>(new OperationTimeoutException("m"), "OperationTimeout"),
            Tuple.Create<Exception, string>(new TargetLostException("m"), "TargetLost"),
            Tuple.Create<Exception, string>(new NoTargetConfiguredException("m"), "NoTargetConfigured"),
            Tuple.Create<Exception, string>(new TargetNotSupportedException("m"), "TargetNotSupported"),
            Tuple.Create<Exception, string>(new WrongTargetIdException("m"), "WrongTargetId"),
            Tuple.Create<Exception, string>(new InstrumentInUseException("m"), "InstrumentInUse"),
            Tuple.Create<Exception, string>(new SensorException("m"), "Sensor"),
            Tuple.Create<Exception, string>(new DriverException("m"), "Driver"),
            Tuple.Create<Exception, string>(new AlreadyConnectedException(), "AlreadyConnected"),
            Tuple.Create<Exception, string>(new AuthorizationException("m"), "Authorization"),
            Tuple.Create<Exception, string>(new ConnectionException("m"), "Connection"),
            Tuple.Create<Exception, string>(new InvalidMeasurementException("m", true, false, false), "StdDevNotReached"),
            Tuple.Create<Exception, string>(new InvalidMeasurementException("m", false, true, false), "TiltOutOfRange"),
            Tuple.Create<Exception, string>(new InvalidMeasurementException("m", false, false, true), "WrongTargetDistance"),
            Tuple.Create<Exception, string>(new InvalidMeasurementException("m", false, false, false), "unknown error"),
            Tuple.Create<Exception, string>(new BrasatecException("m"), "Unknown exception type Brimeto.Brasatec.BrasatecException - m"),
            Tuple.Create<Exception, string>(new ArgumentNullException("p"), "p has a null value"),
            Tuple.Create<Exception, string>(new ArgumentOutOfRangeException("p"), "p has an invalid value"),
            Tuple.Create<Exception, string>(new Exception("Locked:OnTargetChanged"), "Locked:OnTargetChanged"),
            Tuple.Create<Exception, string>(new InvalidOperationException("m"), "Unknown exception type System.InvalidOperationException - m"),
        };
        foreach (var c in cases)
        {
            // HandleExceptions always throws a plain Exception. Only the text before the first '::
            // ' is compared; messages without that separator, such as the Locked one, are compared
            // whole.
            var message = Assert.Throws<Exception>(() => BrimetoDevice.HandleExceptions(c.Item1)).Message;
            Assert.Equal(c.Item2, message.Split(new[] { ":: " }, StringSplitOptions.None)[0]);
        }
        // HandleBRASATECExceptions returns the text instead of throwing.
        var inner = new SensorException("outer", new Exception("inner"));
        // The result is the category, ':: ', the outer message with the inner message appended
        // directly, then a newline.
        Assert.Equal("Sensor:: outerinner" + Environment.NewLine, BrimetoDevice.HandleBRASATECExceptions(inner));
    }

    [Fact]
    public void OperationsNeedAConnection()
    {
        // CreateDevice registers the device under its ID, so GetDevice returns the same object.
        var device = BrimetoDevice.CreateDevice(DriverPath, DriverName);
        Assert.Same(device, BrimetoDevice.GetDevice(device.ID));
        // Before ConnectUSB, SetDR fails with the NotConnected category and the SDK's message.
        Assert.Equal("NotConnected:: The instrument is not connected", Assert.Throws<Exception>(() => device.SetDR()).Message);
        device.ConnectUSB();
        device.SetDR();
        // Connecting an already connected device fails with the AlreadyConnected category.
        Assert.StartsWith("AlreadyConnected", Assert.Throws<Exception>(() => device.ConnectUSB()).Message);
    }

    [Fact]
    public void UnknownDriverNameIsRefused()
    {
        // A driver name the assembly doesn't offer fails creation with a fixed message.
        Assert.Equal("Unable to create driver!", Assert.Throws<Exception>(() => BrimetoDevice.CreateDevice(DriverPath, "No such driver")).Message);
        // An ID that was never registered, such as -1, gives null rather than throwing.
        Assert.Null(BrimetoDevice.GetDevice(-1));
    }
}
