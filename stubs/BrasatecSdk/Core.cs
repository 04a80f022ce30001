// Stand-in for the total-station SDK's core assembly (namespaces Brimeto.Brasatec,
// Brimeto.Brasatec.DriverManagement and Brimeto.Brasatec.Connection): only the types and members
// that Calvenor and 015 use. The instrument itself is the simulated driver in stubs/SimulatedDriver.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Brimeto.Brasatec
{
    /// <summary>An instrument. Its capabilities are handed out as interfaces by GetInterface.</summary>
    public interface ISensor
    {
        /// <summary>The capability T, or null when the instrument lacks it. Throws NotConnectedException before Connect.</summary>
        T GetInterface<T>() where T : class;
        Connection.IConnectionParameter CreateConnectionParameter(Connection.ConnectionParameterType type);
        void Connect(Connection.ConnectionSettings settings);
    }

    /// <summary>A horizontal and a vertical angle, in radians.</summary>
    public struct SphericalAngles
    {
        public SphericalAngles(double horizontalAngle, double verticalAngle) : this()
        {
            HorizontalAngle = horizontalAngle;
            VerticalAngle = verticalAngle;
        }

        public double HorizontalAngle { get; private set; }
        public double VerticalAngle { get; private set; }
    }

    public class BrasatecException : Exception
    {
        public BrasatecException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class SensorException : BrasatecException
    {
        public SensorException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class DriverException : BrasatecException
    {
        public DriverException(string message) : base(message) { }
    }

    public class NotConnectedException : BrasatecException
    {
        public NotConnectedException() : base("The instrument is not connected") { }
    }

    public class SensorBusyException : SensorException
    {
        public SensorBusyException(string message) : base(message) { }
    }

    public class OperationCanceledException : SensorException
    {
        public OperationCanceledException(string message) : base(message) { }
    }

    public class OperationNotSupportedException : SensorException
    {
        public OperationNotSupportedException(string message) : base(message) { }
    }

    public class OperationTimeoutException : SensorException
    {
        public OperationTimeoutException(string message) : base(message) { }
    }
}

namespace Brimeto.Brasatec.DriverManagement
{
    /// <summary>Makes sensors of one kind of instrument.</summary>
    public interface IDriver
    {
        ISensor CreateSensor();
    }

    /// <summary>Who the calling application is.</summary>
    public class IsvDetails
    {
        public IsvDetails(string applicationName, string applicationId)
        {
            if (string.IsNullOrEmpty(applicationName)) throw new ArgumentException("An application name is needed", "applicationName");
        }
    }

    /// <summary>A registered driver: its class and the name it is shown by.</summary>
    public class DriverInfo
    {
        internal DriverInfo(Type type)
        {
            DriverType = type;
            var name = (DisplayNameAttribute)Attribute.GetCustomAttribute(type, typeof(DisplayNameAttribute));
            DisplayName = name != null ? name.DisplayName : type.Name;
        }

        public string DisplayName { get; private set; }
        internal Type DriverType { get; private set; }
    }

    /// <summary>Lists the drivers registered from assemblies and creates them.</summary>
    public class DriverManager
    {
        readonly List<DriverInfo> _drivers = new List<DriverInfo>();

        public DriverManager(IsvDetails isvDetails)
        {
            if (isvDetails == null) throw new ArgumentNullException("isvDetails");
        }

        public IEnumerable<DriverInfo> ListAvailableDrivers()
        {
            return _drivers.ToList();
        }

        /// <summary>Registers every public, creatable IDriver class of the assembly.</summary>
        public void RegisterDriverAssembly(Assembly assembly)
        {
            foreach (var type in assembly.GetExportedTypes())
            {
                if (typeof(IDriver).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null
                    && _drivers.All(d => d.DriverType != type))
                {
                    _drivers.Add(new DriverInfo(type));
                }
            }
        }

        public IDriver CreateDriver(DriverInfo info)
        {
            return (IDriver)Activator.CreateInstance(info.DriverType);
        }
    }
}

namespace Brimeto.Brasatec.Connection
{
    public enum ConnectionType { USB, Bluetooth, BluetoothSocket, BluetoothRadio, Radio }

    public enum ConnectionParameterType { BluetoothSettings, BluetoothSocketSettings, BluetoothRadioSettings, RadioSettings }

    public interface IConnectionParameter { }

    /// <summary>The Bluetooth device to reach: a serial port or an address.</summary>
    public interface IBluetoothParameter { }

    public interface IConnectionParameterBluetoothSettings : IConnectionParameter
    {
        int Port { get; set; }
    }

    public interface IConnectionParameterBluetoothSocketSettings : IConnectionParameter
    {
        IBluetoothParameter BluetoothParameter { get; set; }
        IBluetoothParameter CreateBluetoothParameter(string address);
    }

    public interface IConnectionParameterBluetoothRadioSettings : IConnectionParameter
    {
        IBluetoothParameter BluetoothParameter { get; set; }
        IBluetoothParameter CreateBluetoothParameter(int port);
        IBluetoothParameter CreateBluetoothParameter(string address);
        int Channel { get; set; }
        int NetworkId { get; set; }
    }

    public interface IConnectionParameterRadioSettings : IConnectionParameter
    {
        int Port { get; set; }
        int Channel { get; set; }
        int NetworkId { get; set; }
    }

    /// <summary>How to connect: the connection type and its parameters.</summary>
    public class ConnectionSettings
    {
        public ConnectionSettings(ConnectionType type, IEnumerable<IConnectionParameter> parameters = null)
        {
            Type = type;
            _parameters = (parameters ?? new IConnectionParameter[0]).ToList();
        }

        readonly List<IConnectionParameter> _parameters;

        public ConnectionType Type { get; private set; }

        public T GetParameter<T>() where T : class, IConnectionParameter
        {
            return _parameters.OfType<T>().FirstOrDefault();
        }
    }

    public class ConnectionException : BrasatecException
    {
        public ConnectionException(string message) : base(message) { }
    }

    public class AlreadyConnectedException : ConnectionException
    {
        public AlreadyConnectedException() : base("The instrument is already connected") { }
    }

    public class AuthorizationException : ConnectionException
    {
        public AuthorizationException(string message) : base(message) { }
    }

    public class InstrumentInUseException : ConnectionException
    {
        public InstrumentInUseException(string message) : base(message) { }
    }
}
