// Stand-in for a total station and its SDK driver: a simulated instrument, loaded by path and
// display name ("Simulated Total Station") like a real driver. It keeps the instrument's state
// (direction, face, target, lights, tilt, radio, streams) and answers from it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Brasatec;
using Brimeto.Brasatec.Connection;
using Brimeto.Brasatec.DriverManagement;
using Brimeto.Brasatec.Interfaces;
using Brimeto.Brasatec.Interfaces.Joystick;
using Brimeto.Brasatec.Interfaces.Power;
using Brimeto.Brasatec.Interfaces.RadioConfiguration;
using Brimeto.Brasatec.Interfaces.SensorProperties;
using Brimeto.Brasatec.Interfaces.Servo;
using Brimeto.Brasatec.Interfaces.Tilt;
using Brimeto.Brasatec.Interfaces.TotalStation;
using Brimeto.Brasatec.Interfaces.TotalStation.Observations;
using Brimeto.Brasatec.Interfaces.TotalStation.Search;
using Brimeto.Brasatec.Interfaces.TotalStation.TargetAiming;
using Brimeto.Brasatec.Interfaces.TotalStation.Targets;

namespace Brimeto.Brasatec.Simulator
{
    [DisplayName("Simulated Total Station")]
    public class SimulatedDriver : IDriver
    {
        public ISensor CreateSensor()
        {
            return new SimulatedSensor();
        }
    }

    public class SimulatedSensor : ISensor, IBrasatecMeasurement, IBrasatecTargets, IBrasatecIdleAngles, IBrasatecTracking,
        IBrasatecPower, IBrasatecTrackLight, IBrasatecTilt, IBrasatecTiltCompensator, IBrasatecFace, IBrasatecJoystick,
        IBrasatecRadioConfiguration, IBrasatecServo, IBrasatecSearch, IBrasatecSensorProperties, IBrasatecPressure,
        IBrasatecTargetAimingBeta
    {
        const double FullCircle = 2 * Math.PI;
        // What the instrument sees: the object in its line of sight and a prism standing in the field.
        const double Distance = 25.4321, PrismHz = 1.2, PrismV = 1.55;
        const double Sighting = 0.00012, Trunnion = -0.00008;
        const int OperationMs = 200;
        static int _serial = 1000;

        readonly object _lock = new object();
        readonly int _serialNumber = Interlocked.Increment(ref _serial);
        ConnectionType? _connection;
        double _hz, _v = Math.PI / 2, _hzRate, _vRate;
        DateTime _moved = DateTime.UtcNow;
        SimTarget _target = new DirectReflexTarget(TargetType.DirectReflex);
        TrackLightState _trackLight = TrackLightState.Off;
        bool _compensator = true, _busy;
        CancellationTokenSource _cancel = new CancellationTokenSource();
        TrackingState _tracking = TrackingState.NotTracking;
        Timer _trackingTimer, _idleTimer;
        readonly RadioSettings _radio = new RadioSettings { Channel = 1, NetworkId = 1 };
        double _lostTargetFollowTime = 2;

        public event EventHandler<TargetChangedEventArgs> TargetChanged;
        public event EventHandler<IdleAnglesEventArgs> IdleAnglesChanged;
        public event EventHandler<TrackingStateChangedEventArgs> TrackingStateChanged;
        public event EventHandler<TrackingObservationsEventArgs> NewTrackingObservations;

        #region Connection

        public T GetInterface<T>() where T : class
        {
            RequireConnected();
            return this as T;
        }

        void RequireConnected()
        {
            if (_connection == null) throw new NotConnectedException();
        }

        public IConnectionParameter CreateConnectionParameter(ConnectionParameterType type)
        {
            switch (type)
            {
                case ConnectionParameterType.BluetoothSettings: return new BluetoothSettings();
                case ConnectionParameterType.BluetoothSocketSettings: return new BluetoothSocketSettings();
                case ConnectionParameterType.BluetoothRadioSettings: return new BluetoothRadioSettings();
                default: return new RadioSettings();
            }
        }

        public void Connect(ConnectionSettings settings)
        {
            if (_connection != null) throw new AlreadyConnectedException();
            bool complete;
            switch (settings.Type)
            {
                case ConnectionType.Bluetooth:
                    var bluetooth = settings.GetParameter<IConnectionParameterBluetoothSettings>();
                    complete = bluetooth != null && bluetooth.Port > 0;
                    break;
                case ConnectionType.BluetoothSocket:
                    var socket = settings.GetParameter<IConnectionParameterBluetoothSocketSettings>();
                    complete = socket != null && socket.BluetoothParameter != null;
                    break;
                case ConnectionType.BluetoothRadio:
                    var bluetoothRadio = settings.GetParameter<IConnectionParameterBluetoothRadioSettings>();
                    complete = bluetoothRadio != null && bluetoothRadio.BluetoothParameter != null;
                    break;
                case ConnectionType.Radio:
                    complete = settings.GetParameter<IConnectionParameterRadioSettings>() != null;
                    break;
                default:
                    complete = true;
                    break;
            }
            if (!complete) throw new ConnectionException("A " + settings.Type + " connection needs its connection parameter");
            _connection = settings.Type;
        }

        #endregion

        #region Direction, face and turning

        SphericalAngles Angles
        {
            get
            {
                lock (_lock)
                {
                    Advance();
                    return new SphericalAngles(_hz, _v);
                }
            }
        }

        /// <summary>Moves the direction on by the joystick's turning since the last reading.</summary>
        void Advance()
        {
            var now = DateTime.UtcNow;
            var seconds = (now - _moved).TotalSeconds;
            _moved = now;
            SetDirection(_hz + _hzRate * seconds, _v + _vRate * seconds);
        }

        void SetDirection(double hz, double v)
        {
            _hz = ((hz % FullCircle) + FullCircle) % FullCircle;
            _v = ((v % FullCircle) + FullCircle) % FullCircle;
        }

        void TurnTo(SphericalAngles angles)
        {
            lock (_lock)
            {
                StopMoving();
                SetDirection(angles.HorizontalAngle, angles.VerticalAngle);
                _target.State = TargetState.Unlocked;
            }
        }

        void StopMoving()
        {
            Advance();
            _hzRate = _vRate = 0;
        }

        public Face GetFace()
        {
            RequireConnected();
            return Angles.VerticalAngle <= Math.PI ? Face.Face1 : Face.Face2;
        }

        public void ChangeFace()
        {
            RequireConnected();
            var angles = Angles;
            TurnTo(new SphericalAngles(angles.HorizontalAngle + Math.PI, FullCircle - angles.VerticalAngle));
        }

        public IAsyncResult BeginChangeFace(AsyncCallback callback)
        {
            return Begin(callback, () => { Wait(); ChangeFace(); return null; });
        }

        public void EndChangeFace(IAsyncResult result) { End(result); }

        public ITurnToParameter CreateTurnToParameter(TurnToParameterType type)
        {
            return new TurnToAngles { Angles = Angles };
        }

        public void TurnTo(ITurnToParameter parameter)
        {
            RequireConnected();
            TurnTo(((TurnToAngles)parameter).Angles);
        }

        public IAsyncResult BeginTurnTo(ITurnToParameter parameter, AsyncCallback callback)
        {
            return Begin(callback, () => { Wait(); TurnTo(parameter); return null; });
        }

        public void EndTurnTo(IAsyncResult result) { End(result); }

        public IEnumerable<JoystickTurnType> ListSupportedTurnTypes()
        {
            return new[] { JoystickTurnType.DirectionPreset };
        }

        public IJoystickTurn CreateTurn(JoystickTurnType type)
        {
            return new PresetTurn();
        }

        /// <summary>Turns at the turn's speed until StopJoystick or a TurnTo.</summary>
        public void StartJoystick(IJoystickTurn turn)
        {
            RequireConnected();
            var preset = (PresetTurn)turn;
            lock (_lock)
            {
                StopMoving();
                var sign = preset.Preset == DirectionPreset.Left || preset.Preset == DirectionPreset.Up ? -1 : 1;
                if (preset.Preset == DirectionPreset.Left || preset.Preset == DirectionPreset.Right) _hzRate = sign * preset.Speed;
                else _vRate = sign * preset.Speed;
            }
        }

        public void StopJoystick()
        {
            RequireConnected();
            lock (_lock) StopMoving();
        }

        public IAsyncResult BeginStartJoystick(IJoystickTurn turn, AsyncCallback callback)
        {
            return Begin(callback, () => { StartJoystick(turn); return null; });
        }

        public void EndStartJoystick(IAsyncResult result) { End(result); }

        public IAsyncResult BeginStopJoystick(AsyncCallback callback)
        {
            return Begin(callback, () => { StopJoystick(); return null; });
        }

        public void EndStopJoystick(IAsyncResult result) { End(result); }

        #endregion

        #region Measurement

        public IEnumerable<MeasurementParameterType> ListSupportedMeasurementParameterTypes(MeasurementType type)
        {
            return type == MeasurementType.DistanceOnly ? new[] { MeasurementParameterType.DistancePrecision } : new MeasurementParameterType[0];
        }

        public IMeasurementParameter CreateMeasurementParameter(MeasurementParameterType type)
        {
            return new DistancePrecision();
        }

        public IObservationContainer Measure(MeasurementSettings settings)
        {
            RequireConnected();
            if (_busy) throw new SensorBusyException("The instrument is busy");
            return Observe(settings);
        }

        /// <summary>Angles, corrected for tilt while the compensator is on, and unless AnglesOnly the distance to the
        /// precision asked for; a direct-reflex distance outside the target's search range is refused.</summary>
        IObservationContainer Observe(MeasurementSettings settings)
        {
            var angles = Angles;
            var observations = new Observations { new AngleObservation { Angles = _compensator ? angles : new SphericalAngles(angles.HorizontalAngle, angles.VerticalAngle + Sighting) } };
            if (settings.Type != MeasurementType.AnglesOnly)
            {
                var precision = settings.Parameters.OfType<DistancePrecision>().FirstOrDefault() ?? new DistancePrecision();
                var range = _target as IDirectReflexAdvancedTarget;
                if (range != null && (Distance < range.DRSearchRangeMin || Distance > range.DRSearchRangeMax))
                {
                    throw new InvalidMeasurementException("No distance within the search range", false, false, true);
                }
                var step = settings.Type == MeasurementType.DistanceOnly ? precision.StandardDeviation : DistancePrecision.Default;
                // The slope distance here is always the fixed Distance of 25.4321 m rounded to the
                // step, whatever the direction, where a real instrument measures along its line of
                // sight; with the default step of 0.001, Math.Round(25432.1) gives 25432, so the
                // result is 25.432.
                observations.Add(new DistanceObservation { SlopeDistance = Math.Round(Math.Round(Distance / step) * step, 6) });
            }
            return observations;
        }

        public IAsyncResult BeginMeasure(MeasurementSettings settings, AsyncCallback callback)
        {
            RequireConnected();
            return BeginBusy(callback, () => Observe(settings));
        }

        public IObservationContainer EndMeasure(IAsyncResult result)
        {
            return (IObservationContainer)End(result);
        }

        public IAsyncResult BeginCancelMeasure(AsyncCallback callback)
        {
            return Begin(callback, () => { _cancel.Cancel(); return null; });
        }

        public void EndCancelMeasure(IAsyncResult result) { End(result); }

        #endregion

        #region Search

        public IEnumerable<SearchParameterType> ListSupportedParameterTypes()
        {
            return new[] { SearchParameterType.RelativeHorizontalVerticalAngles };
        }

        public ISearchParameter CreateParameter(SearchParameterType type)
        {
            return new SearchWindow();
        }

        /// <summary>Finds the prism when it stands within the window around the current direction, and aims at it.</summary>
        public void Search(ISearchParameter parameter)
        {
            RequireConnected();
            var window = (SearchWindow)parameter;
            var angles = Angles;
            var dHz = Math.Abs(Math.IEEERemainder(PrismHz - angles.HorizontalAngle, FullCircle));
            // Only the one fixed prism direction (PrismHz, PrismV) can ever be found here, where a
            // real instrument scans the window for whatever prism stands in it.
            if (dHz > window.HorizontalAngle || Math.Abs(PrismV - angles.VerticalAngle) > window.VerticalAngle)
            {
                throw new NoTargetException("No target found in the search window");
            }
            lock (_lock)
            {
                TurnTo(new SphericalAngles(PrismHz, PrismV));
                _target.State = TargetState.Locked;
            }
        }

        public IAsyncResult BeginSearch(ISearchParameter parameter, AsyncCallback callback)
        {
            RequireConnected();
            return BeginBusy(callback, () => { Search(parameter); return null; });
        }

        public void EndSearch(IAsyncResult result) { End(result); }

        public IAsyncResult BeginCancelSearch(AsyncCallback callback)
        {
            return Begin(callback, () => { _cancel.Cancel(); return null; });
        }

        public void EndCancelSearch(IAsyncResult result) { End(result); }

        #endregion

        #region Targets

        public IEnumerable<TargetType> ListSupportedTargetTypes()
        {
            return Enum.GetValues(typeof(TargetType)).Cast<TargetType>().Where(IsSupported);
        }

        public bool IsSupported(TargetType type)
        {
            return type != TargetType.ActiveTrack360;
        }

        public ITarget CreateTarget(TargetType type)
        {
            RequireConnected();
            switch (type)
            {
                case TargetType.DirectReflex: return new DirectReflexTarget(type);
                case TargetType.HighPrecisionTarget: return new HighPrecisionTarget(type);
                case TargetType.LeicaPrism: return new PrismTarget(type);
                case TargetType.BrimetoPrism: return new AdvancedPrismTarget(type);
                case TargetType.BrimetoActiveTrack360: return new ActiveTrack360Target(type);
                case TargetType.BrimetoMultiTrack: return new MultiTrackTarget(type);
                case TargetType.BrimetoMultiTrackPrism: return new MultiTrackPrismTarget(type);
                case TargetType.BrimetoPrism360:
                case TargetType.BrimetoPrism360Mini: return new Prism360Target(type);
                default: throw new TargetNotSupportedException(type + " is not supported by this instrument");
            }
        }

        public ITarget GetTarget()
        {
            RequireConnected();
            return _target;
        }

        public void SetTarget(ITarget target)
        {
            RequireConnected();
            var simTarget = target as SimTarget;
            if (simTarget == null) throw new TargetNotSupportedException("The target was not made by this instrument");
            _target = simTarget;
            var handler = TargetChanged;
            if (handler != null) handler(this, new TargetChangedEventArgs());
        }

        #endregion

        #region Streams

        public TrackingState TrackingState { get { return _tracking; } }

        public IEnumerable<TrackingMode> ListSupportedTrackingModes()
        {
            return new[] { TrackingMode.Standard, TrackingMode.Fast };
        }

        /// <summary>Sends the current observations every 100 ms (Fast: 50 ms) until StopTracking; angles alone
        /// while the distance is out of the target's range.</summary>
        public void StartTracking(TrackingMode mode)
        {
            RequireConnected();
            if (!ListSupportedTrackingModes().Contains(mode)) throw new OperationNotSupportedException("Tracking mode " + mode + " is not supported");
            var period = mode == TrackingMode.Fast ? 50 : 100;
            SetTracking(TrackingState.Tracking, new Timer(_ =>
            {
                IObservationContainer observations;
                try
                {
                    observations = Observe(new MeasurementSettings(MeasurementType.Standard, null));
                }
                catch (InvalidMeasurementException)
                {
                    observations = Observe(new MeasurementSettings(MeasurementType.AnglesOnly, null));
                }
                var handler = NewTrackingObservations;
                if (handler != null) handler(this, new TrackingObservationsEventArgs(observations));
            }, null, period, period));
        }

        public void StopTracking()
        {
            RequireConnected();
            SetTracking(TrackingState.NotTracking, null);
        }

        void SetTracking(TrackingState state, Timer timer)
        {
            lock (_lock)
            {
                if (_trackingTimer != null) _trackingTimer.Dispose();
                _trackingTimer = timer;
                _tracking = state;
            }
            var handler = TrackingStateChanged;
            if (handler != null) handler(this, new TrackingStateChangedEventArgs(state));
        }

        /// <summary>Sends the current angles every 50 ms until StopStreamingIdleAngles.</summary>
        public void StartStreamingIdleAngles()
        {
            RequireConnected();
            lock (_lock)
            {
                if (_idleTimer != null) return;
                _idleTimer = new Timer(_ =>
                {
                    var handler = IdleAnglesChanged;
                    if (handler != null) handler(this, new IdleAnglesEventArgs(Angles));
                }, null, 50, 50);
            }
        }

        public void StopStreamingIdleAngles()
        {
            RequireConnected();
            lock (_lock)
            {
                if (_idleTimer != null) _idleTimer.Dispose();
                _idleTimer = null;
            }
        }

        #endregion

        #region Instrument state

        public IPowerSource CurrentPowerSource
        {
            get
            {
                if (_connection == ConnectionType.USB) return new PowerSource { Name = "USB power" };
                // Any connection other than USB reports the internal battery at a fixed level of
                // 87 in this stub, where a real instrument reports its actual power source and
                // charge.
                return new Battery { Name = "Internal battery", Level = 87 };
            }
        }

        public IEnumerable<TrackLightState> ListSupportedTrackLightStates()
        {
            return (TrackLightState[])Enum.GetValues(typeof(TrackLightState));
        }

        public TrackLightState GetTrackLightState()
        {
            RequireConnected();
            return _trackLight;
        }

        public void SetTrackLightState(TrackLightState state)
        {
            RequireConnected();
            _trackLight = state;
        }

        /// <summary>The instrument's tilt; while the compensator is off it shows in the vertical angle.</summary>
        public TiltObservation GetTilt()
        {
            RequireConnected();
            // The tilt is the same fixed pair of values on every call here, where a real
            // instrument reports what its tilt sensor reads.
            return new TiltObservation(Sighting, Trunnion);
        }

        public void EnableCompensator()
        {
            RequireConnected();
            _compensator = true;
        }

        public void DisableCompensator()
        {
            RequireConnected();
            _compensator = false;
        }

        public T GetProperty<T>(SensorPropertyType type) where T : class, ISensorProperty
        {
            RequireConnected();
            var values = new object[] { "SIM-1", "Simulated Total Station", "S" + _serialNumber, "1.0.0" };
            return new SensorProperty { Value = values[(int)type] } as T;
        }

        public double GetPressure()
        {
            RequireConnected();
            // A fixed pressure on every call in this stub, where a real instrument reports its
            // sensor's reading.
            return 1013.25;
        }

        public IRadioConfiguration CreateRadioConfiguration(RadioMode mode)
        {
            RequireConnected();
            return new RadioSettings { Channel = _radio.Channel, NetworkId = _radio.NetworkId };
        }

        public void SetRadioConfiguration(IRadioConfiguration configuration)
        {
            RequireConnected();
            _radio.Channel = configuration.Channel;
            _radio.NetworkId = configuration.NetworkId;
        }

        public ITargetAimingParameter CreateParameter(TargetAimingParameterType type)
        {
            return new FollowTimeParameter { LostTargetFollowTime = _lostTargetFollowTime };
        }

        public void SetTargetAimingParameter(ITargetAimingParameter parameter)
        {
            RequireConnected();
            _lostTargetFollowTime = ((FollowTimeParameter)parameter).LostTargetFollowTime;
        }

        #endregion

        #region Asynchronous operations

        static void Wait()
        {
            Thread.Sleep(OperationMs);
        }

        IAsyncResult Begin(AsyncCallback callback, Func<object> work)
        {
            RequireConnected();
            var task = Task.Run(work);
            if (callback != null) task.ContinueWith(t => callback(t));
            return task;
        }

        /// <summary>Runs a lengthy operation that BeginCancelMeasure or BeginCancelSearch can stop; one at a time.</summary>
        IAsyncResult BeginBusy(AsyncCallback callback, Func<object> work)
        {
            CancellationToken token;
            lock (_lock)
            {
                if (_busy) throw new SensorBusyException("The instrument is busy");
                _busy = true;
                _cancel = new CancellationTokenSource();
                token = _cancel.Token;
            }
            return Begin(callback, () =>
            {
                try
                {
                    if (token.WaitHandle.WaitOne(OperationMs)) throw new Brasatec.OperationCanceledException("The operation was canceled");
                    return work();
                }
                finally
                {
                    _busy = false;
                }
            });
        }

        static object End(IAsyncResult result)
        {
            return ((Task<object>)result).GetAwaiter().GetResult();
        }

        #endregion
    }
}
