// Stand-in for the total-station SDK's total-station interfaces (namespaces
// Brimeto.Brasatec.Interfaces.TotalStation.*): only the types and members that Calvenor and
// 015 (TargetConfiguration) use.
using System;
using System.Collections.Generic;

namespace Brimeto.Brasatec.Interfaces.TotalStation
{
    public class IdleAnglesEventArgs : EventArgs
    {
        public IdleAnglesEventArgs(SphericalAngles angles) { Angles = angles; }
        public SphericalAngles Angles { get; private set; }
    }

    /// <summary>Angles streamed while the instrument is idle.</summary>
    public interface IBrasatecIdleAngles
    {
        event EventHandler<IdleAnglesEventArgs> IdleAnglesChanged;
        void StartStreamingIdleAngles();
        void StopStreamingIdleAngles();
    }

    public enum TrackLightState { Off, On, Blinking }

    public interface IBrasatecTrackLight
    {
        IEnumerable<TrackLightState> ListSupportedTrackLightStates();
        TrackLightState GetTrackLightState();
        void SetTrackLightState(TrackLightState state);
    }

    public enum Face { Face1, Face2 }

    public interface IBrasatecFace
    {
        Face GetFace();
        void ChangeFace();
        IAsyncResult BeginChangeFace(AsyncCallback callback);
        void EndChangeFace(IAsyncResult result);
    }
}

namespace Brimeto.Brasatec.Interfaces.TotalStation.Observations
{
    public enum MeasurementType { AnglesOnly, Standard, DistanceOnly }

    public enum MeasurementParameterType { DistancePrecision }

    public interface IMeasurementParameter { }

    public interface IMeasurementParameterDistancePrecision : IMeasurementParameter
    {
        /// <summary>Wanted standard deviation of the distance in metres, between the two limits.</summary>
        double StandardDeviation { get; set; }
        double StandardDeviationMinLimit { get; }
        double StandardDeviationMaxLimit { get; }
    }

    public class MeasurementSettings
    {
        public MeasurementSettings(MeasurementType type, IMeasurementParameter[] parameters)
        {
            Type = type;
            Parameters = parameters ?? new IMeasurementParameter[0];
        }

        public MeasurementType Type { get; private set; }
        public IMeasurementParameter[] Parameters { get; private set; }
    }

    public interface IObservation { }

    public interface IAngleObservation : IObservation
    {
        SphericalAngles Angles { get; }
    }

    public interface IDistanceObservation : IObservation
    {
        /// <summary>Slope distance in metres.</summary>
        double SlopeDistance { get; }
    }

    public interface IObservationContainer
    {
        bool HasObservation<T>() where T : class, IObservation;
        T GetObservation<T>() where T : class, IObservation;
    }

    public interface IBrasatecMeasurement
    {
        IEnumerable<MeasurementParameterType> ListSupportedMeasurementParameterTypes(MeasurementType type);
        IMeasurementParameter CreateMeasurementParameter(MeasurementParameterType type);
        IObservationContainer Measure(MeasurementSettings settings);
        IAsyncResult BeginMeasure(MeasurementSettings settings, AsyncCallback callback);
        IObservationContainer EndMeasure(IAsyncResult result);
        IAsyncResult BeginCancelMeasure(AsyncCallback callback);
        void EndCancelMeasure(IAsyncResult result);
    }

    public enum TrackingMode { Standard, Fast }

    public enum TrackingState { NotTracking, Tracking }

    public class TrackingStateChangedEventArgs : EventArgs
    {
        public TrackingStateChangedEventArgs(TrackingState state) { TrackingState = state; }
        public TrackingState TrackingState { get; private set; }
    }

    public class TrackingObservationsEventArgs : EventArgs
    {
        readonly IObservationContainer _measurement;
        public TrackingObservationsEventArgs(IObservationContainer measurement) { _measurement = measurement; }
        public IObservationContainer GetMeasurement() { return _measurement; }
    }

    public interface IBrasatecTracking
    {
        event EventHandler<TrackingStateChangedEventArgs> TrackingStateChanged;
        event EventHandler<TrackingObservationsEventArgs> NewTrackingObservations;
        TrackingState TrackingState { get; }
        void StartTracking(TrackingMode mode);
        void StopTracking();
    }

    public class InvalidMeasurementException : BrasatecException
    {
        public InvalidMeasurementException(string message, bool stdDevNotReached, bool tiltOutOfRange, bool wrongTargetDistance)
            : base(message)
        {
            IsStdDevNotReached = stdDevNotReached;
            IsTiltOutOfRange = tiltOutOfRange;
            IsWrongTargetDistance = wrongTargetDistance;
        }

        public bool IsStdDevNotReached { get; private set; }
        public bool IsTiltOutOfRange { get; private set; }
        public bool IsWrongTargetDistance { get; private set; }
    }
}

namespace Brimeto.Brasatec.Interfaces.TotalStation.Search
{
    public enum SearchParameterType { RelativeHorizontalVerticalAngles }

    public interface ISearchParameter { }

    /// <summary>A search window around the current direction: half widths in radians, within the limits.</summary>
    public interface ISearchParameterRelativeAngles : ISearchParameter
    {
        double HorizontalAngle { get; set; }
        double VerticalAngle { get; set; }
        double HorizontalAngleMinimum { get; }
        double HorizontalAngleMaximum { get; }
        double VerticalAngleMinimum { get; }
        double VerticalAngleMaximum { get; }
    }

    public interface IBrasatecSearch
    {
        IEnumerable<SearchParameterType> ListSupportedParameterTypes();
        ISearchParameter CreateParameter(SearchParameterType type);
        void Search(ISearchParameter parameter);
        IAsyncResult BeginSearch(ISearchParameter parameter, AsyncCallback callback);
        void EndSearch(IAsyncResult result);
        IAsyncResult BeginCancelSearch(AsyncCallback callback);
        void EndCancelSearch(IAsyncResult result);
    }
}

namespace Brimeto.Brasatec.Interfaces.TotalStation.Targets
{
    public enum TargetType
    {
        DirectReflex, HighPrecisionTarget, ActiveTrack360, LeicaPrism, BrimetoActiveTrack360, BrimetoPrism,
        BrimetoMultiTrack, BrimetoMultiTrackPrism, BrimetoPrism360, BrimetoPrism360Mini
    }

    public enum WorkingMode { Standard, LongRange, Fast }

    public enum CheckIdMode { Off, OnLock, Continuous }

    public enum TargetState { Unlocked, Locked }

    public interface ITarget
    {
        TargetType TargetType { get; }
    }

    public interface IDirectReflexTarget : ITarget
    {
        bool UseLaserPointer { get; set; }
        bool IsLaserSupported { get; }
    }

    /// <summary>A direct-reflex target with a search range in metres, between the two limits.</summary>
    public interface IDirectReflexAdvancedTarget : IDirectReflexTarget
    {
        bool UseWeakSignal { get; set; }
        double DRSearchRangeMin { get; set; }
        double DRSearchRangeMax { get; set; }
        double DRSearchRangeMinLimit { get; }
        double DRSearchRangeMaxLimit { get; }
    }

    public interface IDirectReflexHighPowerLaserTarget : IDirectReflexTarget
    {
        double LaserOffset { get; }
    }

    public interface IPrismIdTarget : ITarget
    {
        int TargetId { get; set; }
        IEnumerable<int> ListSupportedTargetIds();
    }

    public interface IPrismAdvancedTarget : ITarget
    {
        WorkingMode WorkingMode { get; set; }
        IEnumerable<WorkingMode> ListSupportedWorkingModes();
        TargetState State { get; }
    }

    public interface IPrismWithSizeTarget : ITarget
    {
        /// <summary>Prism diameter in metres.</summary>
        double TargetSize { get; set; }
    }

    public interface IBrimeto360Target : ITarget
    {
        CheckIdMode CheckIdMode { get; set; }
        IEnumerable<CheckIdMode> ListSupportedCheckIdModes();
    }

    public interface IBrimetoMultiTrackTarget : ITarget
    {
        CheckIdMode CheckIdMode { get; set; }
        IEnumerable<CheckIdMode> ListSupportedCheckIdModes();
    }

    public interface IBrimetoActiveTrack360Target : IPrismAdvancedTarget { }

    public class TargetChangedEventArgs : EventArgs { }

    public interface IBrasatecTargets
    {
        event EventHandler<TargetChangedEventArgs> TargetChanged;
        IEnumerable<TargetType> ListSupportedTargetTypes();
        bool IsSupported(TargetType type);
        ITarget CreateTarget(TargetType type);
        ITarget GetTarget();
        void SetTarget(ITarget target);
    }

    public class NoTargetException : SensorException
    {
        public NoTargetException(string message) : base(message) { }
    }

    public class TargetLostException : SensorException
    {
        public TargetLostException(string message) : base(message) { }
    }

    public class NoTargetConfiguredException : SensorException
    {
        public NoTargetConfiguredException(string message) : base(message) { }
    }

    public class TargetNotSupportedException : SensorException
    {
        public TargetNotSupportedException(string message) : base(message) { }
    }

    public class WrongTargetIdException : SensorException
    {
        public WrongTargetIdException(string message) : base(message) { }
    }
}

namespace Brimeto.Brasatec.Interfaces.TotalStation.TargetAiming
{
    public enum TargetAimingParameterType { LostTargetFollowTime }

    public interface ITargetAimingParameter { }

    /// <summary>How long, in seconds, the instrument keeps following a target it lost.</summary>
    public interface ITargetAimingParameterLostTargetFollowTime : ITargetAimingParameter
    {
        double LostTargetFollowTime { get; set; }
        double LostTargetFollowTimeMinimum { get; }
        double LostTargetFollowTimeMaximum { get; }
    }

    public interface IBrasatecTargetAimingBeta
    {
        ITargetAimingParameter CreateParameter(TargetAimingParameterType type);
        void SetTargetAimingParameter(ITargetAimingParameter parameter);
    }
}
