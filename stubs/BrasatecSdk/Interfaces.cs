// Stand-in for the total-station SDK's instrument interfaces (namespaces Brimeto.Brasatec.Interfaces.*
// other than TotalStation): only the types and members that Calvenor uses.
using System;
using System.Collections.Generic;

namespace Brimeto.Brasatec.Interfaces
{
    public interface IBrasatecPressure
    {
        /// <summary>Air pressure in hPa.</summary>
        double GetPressure();
    }
}

namespace Brimeto.Brasatec.Interfaces.Power
{
    public interface IBrasatecPower
    {
        IPowerSource CurrentPowerSource { get; }
    }

    public interface IPowerSource
    {
        string Name { get; }
    }

    public interface IExternalPower : IPowerSource { }

    public enum BatteryState { Normal, Low, Critical }

    public enum ChargingState { NotCharging, Charging, Full }

    public interface IInternalBattery : IPowerSource
    {
        BatteryState State { get; }
        /// <summary>Charge in percent.</summary>
        int Level { get; }
        ChargingState ChargingState { get; }
    }
}

namespace Brimeto.Brasatec.Interfaces.RadioConfiguration
{
    public enum RadioMode { Transceiver }

    public interface IRadioConfiguration
    {
        int Channel { get; set; }
        int NetworkId { get; set; }
    }

    public interface IBrasatecRadioConfiguration
    {
        /// <summary>A new radio configuration in the given mode, holding the instrument's present settings.</summary>
        IRadioConfiguration CreateRadioConfiguration(RadioMode mode);

        /// <summary>Reconfigures the instrument's radio.</summary>
        void SetRadioConfiguration(IRadioConfiguration configuration);
    }
}

namespace Brimeto.Brasatec.Interfaces.Servo
{
    public enum TurnToParameterType { Angles }

    public interface ITurnToParameter { }

    public interface ITurnToParameterAngle : ITurnToParameter
    {
        SphericalAngles Angles { get; set; }
    }

    public interface IBrasatecServo
    {
        ITurnToParameter CreateTurnToParameter(TurnToParameterType type);
        void TurnTo(ITurnToParameter parameter);
        IAsyncResult BeginTurnTo(ITurnToParameter parameter, AsyncCallback callback);
        void EndTurnTo(IAsyncResult result);
    }
}

namespace Brimeto.Brasatec.Interfaces.Tilt
{
    /// <summary>Tilt of the instrument's axes, in radians.</summary>
    public class TiltObservation
    {
        public TiltObservation(double sighting, double trunnion)
        {
            Sighting = sighting;
            Trunnion = trunnion;
        }

        public double Sighting { get; private set; }
        public double Trunnion { get; private set; }
    }

    public interface IBrasatecTilt
    {
        TiltObservation GetTilt();
    }

    public interface IBrasatecTiltCompensator
    {
        void EnableCompensator();
        void DisableCompensator();
    }
}

namespace Brimeto.Brasatec.Interfaces.SensorProperties
{
    public enum SensorPropertyType { Model, Name, SerialNumber, Firmware }

    public interface ISensorProperty
    {
        object Value { get; }
    }

    public interface ISensorModelProperty : ISensorProperty { }
    public interface ISensorNameProperty : ISensorProperty { }
    public interface ISensorSerialNumberProperty : ISensorProperty { }
    public interface ISensorFirmwareProperty : ISensorProperty { }

    public interface IBrasatecSensorProperties
    {
        /// <summary>The property of that type, or null when the instrument has none.</summary>
        T GetProperty<T>(SensorPropertyType type) where T : class, ISensorProperty;
    }
}

namespace Brimeto.Brasatec.Interfaces.Joystick
{
    public enum JoystickTurnType { DirectionPreset }

    public enum DirectionPreset { Left, Right, Up, Down }

    public interface IJoystickTurn { }

    public interface IJoystickTurnPresetDirection : IJoystickTurn
    {
        DirectionPreset Preset { get; set; }
        /// <summary>Turning speed in radians per second, up to MaximumSpeed.</summary>
        double Speed { get; set; }
        double MaximumSpeed { get; }
    }

    public interface IBrasatecJoystick
    {
        IEnumerable<JoystickTurnType> ListSupportedTurnTypes();
        IJoystickTurn CreateTurn(JoystickTurnType type);
        void StartJoystick(IJoystickTurn turn);
        void StopJoystick();
        IAsyncResult BeginStartJoystick(IJoystickTurn turn, AsyncCallback callback);
        void EndStartJoystick(IAsyncResult result);
        IAsyncResult BeginStopJoystick(AsyncCallback callback);
        void EndStopJoystick(IAsyncResult result);
    }
}
