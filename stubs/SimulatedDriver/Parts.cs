// Stand-in for the total-station SDK driver's parameter, observation and target objects, kept by
// the simulated instrument in SimulatedSensor.cs. Setters refuse values outside their limits.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Brasatec.Connection;
using Brimeto.Brasatec.Interfaces.Joystick;
using Brimeto.Brasatec.Interfaces.Power;
using Brimeto.Brasatec.Interfaces.RadioConfiguration;
using Brimeto.Brasatec.Interfaces.SensorProperties;
using Brimeto.Brasatec.Interfaces.Servo;
using Brimeto.Brasatec.Interfaces.TotalStation.Observations;
using Brimeto.Brasatec.Interfaces.TotalStation.Search;
using Brimeto.Brasatec.Interfaces.TotalStation.TargetAiming;
using Brimeto.Brasatec.Interfaces.TotalStation.Targets;

namespace Brimeto.Brasatec.Simulator
{
    static class Limits
    {
        public static double Check(double value, double min, double max, string name)
        {
            if (double.IsNaN(value) || value < min || value > max) throw new ArgumentOutOfRangeException(name, value, "Allowed: " + min + " to " + max);
            return value;
        }
    }

    class BluetoothDevice : IBluetoothParameter
    {
        public int Port;
        public string Address;
    }

    class BluetoothSettings : IConnectionParameterBluetoothSettings
    {
        public int Port { get; set; }
    }

    class BluetoothSocketSettings : IConnectionParameterBluetoothSocketSettings
    {
        public IBluetoothParameter BluetoothParameter { get; set; }
        public IBluetoothParameter CreateBluetoothParameter(string address) { return new BluetoothDevice { Address = address }; }
    }

    class BluetoothRadioSettings : IConnectionParameterBluetoothRadioSettings
    {
        public IBluetoothParameter BluetoothParameter { get; set; }
        public IBluetoothParameter CreateBluetoothParameter(int port) { return new BluetoothDevice { Port = port }; }
        public IBluetoothParameter CreateBluetoothParameter(string address) { return new BluetoothDevice { Address = address }; }
        public int Channel { get; set; }
        public int NetworkId { get; set; }
    }

    class RadioSettings : IConnectionParameterRadioSettings, IRadioConfiguration
    {
        public int Port { get; set; }
        public int Channel { get; set; }
        public int NetworkId { get; set; }
    }

    class DistancePrecision : IMeasurementParameterDistancePrecision
    {
        public const double Default = 0.001;
        double _value = Default;
        public double StandardDeviation { get { return _value; } set { _value = Limits.Check(value, StandardDeviationMinLimit, StandardDeviationMaxLimit, "StandardDeviation"); } }
        public double StandardDeviationMinLimit { get { return 0.0005; } }
        public double StandardDeviationMaxLimit { get { return 0.1; } }
    }

    class AngleObservation : IAngleObservation
    {
        public SphericalAngles Angles { get; set; }
    }

    class DistanceObservation : IDistanceObservation
    {
        public double SlopeDistance { get; set; }
    }

    class Observations : List<IObservation>, IObservationContainer
    {
        public bool HasObservation<T>() where T : class, IObservation { return this.OfType<T>().Any(); }
        public T GetObservation<T>() where T : class, IObservation { return this.OfType<T>().FirstOrDefault(); }
    }

    class TurnToAngles : ITurnToParameterAngle
    {
        public SphericalAngles Angles { get; set; }
    }

    class PresetTurn : IJoystickTurnPresetDirection
    {
        double _speed;
        public DirectionPreset Preset { get; set; }
        public double Speed { get { return _speed; } set { _speed = Limits.Check(value, 0, MaximumSpeed, "Speed"); } }
        public double MaximumSpeed { get { return 0.5; } }
    }

    class SearchWindow : ISearchParameterRelativeAngles
    {
        double _hz = Math.PI / 8, _v = Math.PI / 16;
        public double HorizontalAngle { get { return _hz; } set { _hz = Limits.Check(value, HorizontalAngleMinimum, HorizontalAngleMaximum, "HorizontalAngle"); } }
        public double VerticalAngle { get { return _v; } set { _v = Limits.Check(value, VerticalAngleMinimum, VerticalAngleMaximum, "VerticalAngle"); } }
        public double HorizontalAngleMinimum { get { return 0; } }
        public double HorizontalAngleMaximum { get { return Math.PI; } }
        public double VerticalAngleMinimum { get { return 0; } }
        public double VerticalAngleMaximum { get { return Math.PI / 4; } }
    }

    class FollowTimeParameter : ITargetAimingParameterLostTargetFollowTime
    {
        double _value;
        public double LostTargetFollowTime { get { return _value; } set { _value = Limits.Check(value, LostTargetFollowTimeMinimum, LostTargetFollowTimeMaximum, "LostTargetFollowTime"); } }
        public double LostTargetFollowTimeMinimum { get { return 0; } }
        public double LostTargetFollowTimeMaximum { get { return 60; } }
    }

    class PowerSource : IExternalPower
    {
        public string Name { get; set; }
    }

    class Battery : IInternalBattery
    {
        public string Name { get; set; }
        public BatteryState State { get { return Level > 20 ? BatteryState.Normal : BatteryState.Low; } }
        public int Level { get; set; }
        /// <summary>
        /// Always NotCharging in this stub, where a real battery reports whether it is charging.
        /// </summary>
        public ChargingState ChargingState { get { return ChargingState.NotCharging; } }
    }

    class SensorProperty : ISensorModelProperty, ISensorNameProperty, ISensorSerialNumberProperty, ISensorFirmwareProperty
    {
        public object Value { get; set; }
    }

    /// <summary>The state of every kind of target; each subclass names the interfaces its kind has.</summary>
    public class SimTarget : ITarget
    {
        int _targetId = 1;
        WorkingMode _workingMode;
        double _rangeMin = 0.5, _rangeMax = 2000, _size = 0.0625;

        public SimTarget(TargetType type) { TargetType = type; }

        public TargetType TargetType { get; private set; }
        public TargetState State { get; set; }
        public bool UseLaserPointer { get; set; }
        public bool IsLaserSupported { get { return true; } }
        public bool UseWeakSignal { get; set; }
        public double DRSearchRangeMinLimit { get { return 0.5; } }
        public double DRSearchRangeMaxLimit { get { return 2000; } }
        public double DRSearchRangeMin { get { return _rangeMin; } set { _rangeMin = Limits.Check(value, DRSearchRangeMinLimit, DRSearchRangeMaxLimit, "DRSearchRangeMin"); } }
        public double DRSearchRangeMax { get { return _rangeMax; } set { _rangeMax = Limits.Check(value, DRSearchRangeMinLimit, DRSearchRangeMaxLimit, "DRSearchRangeMax"); } }
        public double LaserOffset { get { return 0.0015; } }
        public double TargetSize { get { return _size; } set { _size = Limits.Check(value, 0.001, 1, "TargetSize"); } }
        public CheckIdMode CheckIdMode { get; set; }

        public int TargetId
        {
            get { return _targetId; }
            set
            {
                if (!ListSupportedTargetIds().Contains(value)) throw new WrongTargetIdException("Target id " + value + " is not supported");
                _targetId = value;
            }
        }

        public WorkingMode WorkingMode
        {
            get { return _workingMode; }
            set
            {
                if (!ListSupportedWorkingModes().Contains(value)) throw new ArgumentOutOfRangeException("WorkingMode", value, "Unknown working mode");
                _workingMode = value;
            }
        }

        public IEnumerable<int> ListSupportedTargetIds() { return Enumerable.Range(1, 8); }
        public IEnumerable<WorkingMode> ListSupportedWorkingModes() { return (WorkingMode[])Enum.GetValues(typeof(WorkingMode)); }
        public IEnumerable<CheckIdMode> ListSupportedCheckIdModes() { return (CheckIdMode[])Enum.GetValues(typeof(CheckIdMode)); }
    }

    public class DirectReflexTarget : SimTarget, IDirectReflexTarget { public DirectReflexTarget(TargetType type) : base(type) { } }
    public class HighPrecisionTarget : SimTarget, IDirectReflexAdvancedTarget, IDirectReflexHighPowerLaserTarget { public HighPrecisionTarget(TargetType type) : base(type) { } }
    public class PrismTarget : SimTarget, IPrismIdTarget, IPrismWithSizeTarget { public PrismTarget(TargetType type) : base(type) { } }
    public class AdvancedPrismTarget : SimTarget, IPrismIdTarget, IPrismAdvancedTarget, IPrismWithSizeTarget { public AdvancedPrismTarget(TargetType type) : base(type) { } }
    public class ActiveTrack360Target : SimTarget, IBrimetoActiveTrack360Target { public ActiveTrack360Target(TargetType type) : base(type) { } }
    public class MultiTrackTarget : SimTarget, IPrismAdvancedTarget, IBrimetoMultiTrackTarget { public MultiTrackTarget(TargetType type) : base(type) { } }
    public class MultiTrackPrismTarget : SimTarget, IPrismIdTarget, IPrismAdvancedTarget, IBrimetoMultiTrackTarget { public MultiTrackPrismTarget(TargetType type) : base(type) { } }
    public class Prism360Target : SimTarget, IPrismIdTarget, IPrismAdvancedTarget, IBrimeto360Target { public Prism360Target(TargetType type) : base(type) { } }
}
