/*
 * Wraps one sensor from the Brasatec driver library and exposes its operations as methods marked
 * with CallableMethod numbers: measuring, targets, tracking, search, joystick, servo turns, radio,
 * tilt and power. Devices are built by CreateDevice, which draws an id and records the device in a
 * static table that GetDevice reads under a shared lock. Setup, run only by the Connect methods,
 * subscribes to the sensor's target, idle-angle and tracking events. Synchronous calls return
 * results through out parameters. Events and Begin-method callbacks report through
 * StreamMessageReady. HandleExceptions turns library exceptions into plain exceptions carrying
 * short code text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Brasatec;
using Brimeto.Brasatec.Connection;
using Brimeto.Brasatec.DriverManagement;
using Brimeto.Brasatec.Interfaces.RadioConfiguration;
using Brimeto.Brasatec.Interfaces.Servo;
using Brimeto.Brasatec.Interfaces.Tilt;
using Brimeto.Brasatec.Interfaces.TotalStation;
using Brimeto.Brasatec.Interfaces.TotalStation.Observations;
using Brimeto.Brasatec.Interfaces.TotalStation.Search;
using Brimeto.Brasatec.Interfaces.TotalStation.Targets;
using Brimeto.Brasatec.Interfaces.TotalStation.TargetAiming;
using Brimeto.Brasatec.Interfaces.SensorProperties;
using Brimeto.Brasatec.Interfaces.Joystick;
using DalbeRia.Data;
using DalbeRia.StreamMessages;

namespace Calvenor
{
    public class BrimetoDevice
    {
		/// <summary>
		/// Minimum gap between streamed idle-angle messages; events that arrive sooner are dropped.
		/// </summary>
		private const int STREAMING_INTERVAL_MS = 100;

		/// <summary>
		/// Receives every outgoing stream message, whether from sensor events or from the
		/// completion callbacks of the Begin methods. It is raised on whichever thread runs that
		/// event handler or callback.
		/// </summary>
		public event Action<StreamMessage> StreamMessageReady;

		/// <summary>
		/// Only the tracking-state handler in Setup logs through this, always passing false for the
		/// error flag.
		/// </summary>
		public event Action<string, bool> MessageLogged;

		/// <summary>
		/// Last id handed out; ids start at 1 because GetNextDeviceID increments before it returns.
		/// </summary>
		private static int _device_id = 0;

        internal static int GetNextDeviceID()
        {
            lock (_lock_obj) // only one caller at a time
            {
                _device_id++;
                return _device_id;
            }
        }

		public int ID { get; private set; }

		/// <summary>
		/// Guards both the id counter and the device table, which all instances share.
		/// </summary>
		private static object _lock_obj = new object();

		/// <summary>
		/// Every device made by CreateDevice stays here under its id; nothing in this class removes
		/// entries.
		/// </summary>
		private static Dictionary<int, BrimetoDevice> _devices = new Dictionary<int, BrimetoDevice>();

		/// <summary>
		/// An id that was never issued gives null rather than an exception.
		/// </summary>
		public static BrimetoDevice GetDevice(int id)
        {
            lock (_lock_obj)
            {
                if (_devices.ContainsKey(id))
                    return _devices[id];
                return null;
            }
        }

		/// <summary>
		/// MessageLogged is raised only when a handler is attached; with none, the message is
		/// dropped.
		/// </summary>
		void LogMessage(string msg, bool is_error)
        {
            if (MessageLogged != null) 
            {
                MessageLogged(msg, is_error);
            }
        }

		/// <summary>
		/// Always ends by throwing a plain Exception whose message is the converted text, so every
		/// catch block that calls it rethrows. The original exception is not kept as the inner
		/// exception, so its type and stack are lost to the caller.
		/// </summary>
		public static void HandleExceptions(Exception e)
        {
            string msg = "";
            if (e is BrasatecException)
            {
                msg = HandleBRASATECExceptions((BrasatecException)e);
            }
            else
            {
                msg = HandleStandardExceptions(e);
            }
            throw new Exception(msg);
        }

		/// <summary>
		/// ArgumentNullException derives from ArgumentException, so it must be tested first to get
		/// the null wording. Both messages start with ParamName, which can be null.
		/// </summary>
		public static string HandleStandardExceptions(Exception e)
        {
            string msg = "";

            if (e is ArgumentNullException)
            {
                ArgumentNullException ne = (ArgumentNullException)e;
                msg = ne.ParamName + " has a null value";
            }
            else if (e is ArgumentException)
            {
                ArgumentException ne = (ArgumentException)e;
                msg = ne.ParamName + " has an invalid value";
            }
            else if (e.Message == "Locked:OnTargetChanged" ||
                     e.Message == "Unlocked:OnTargetChanged")
            {
                msg = e.Message;
            }
            else
            {
                msg = "Unknown exception type " + e.GetType().ToString() + " - " + e.Message;
            }

            return msg;
        }

		/// <summary>
		/// Returns the code of the first matching type in the order written, so where one exception
		/// type derives from another, the more specific test must stay above it. The code is then
		/// followed by a colon and the text from AddFullExceptionMessage.
		/// </summary>
		public static string HandleBRASATECExceptions(BrasatecException e)
        {
            string msg = "";
            if (e is Brimeto.Brasatec.Interfaces.TotalStation.Targets.NoTargetException)
            {
                msg = "NoTarget";
            }
            else if (e is Brimeto.Brasatec.NotConnectedException)
            {
                msg = "NotConnected";
            }
            else if (e is Brimeto.Brasatec.SensorBusyException)
            {
                msg = "SensorBusy";
            }
            else if (e is Brimeto.Brasatec.OperationCanceledException)
            {
                // A cancellation uses its own message as the code, so that message appears twice
                // in the final text, before and after the colons.
                msg = e.Message;
            }
            else if (e is Brimeto.Brasatec.OperationNotSupportedException)
            {
                msg = "OperationNotSupported";
            }
            else if (e is Brimeto.Brasatec.OperationTimeoutException)
            {
                msg = "OperationTimeout";
            }
            else if (e is Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetLostException)
            {
                msg = "TargetLost";
            }
            else if (e is Brimeto.Brasatec.Interfaces.TotalStation.Targets.NoTargetConfiguredException)
            {
                msg = "NoTargetConfigured";
            }
            else if (e is Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetNotSupportedException)
            {
                msg = "TargetNotSupported";
            }
            else if (e is Brimeto.Brasatec.Interfaces.TotalStation.Targets.WrongTargetIdException)
            {
                msg = "WrongTargetId";
            }
            else if (e is Brimeto.Brasatec.Connection.InstrumentInUseException)
            {
                msg = "InstrumentInUse";
            }
            else if (e is Brimeto.Brasatec.SensorException)
            {
                msg = "Sensor";
            }
            else if (e is Brimeto.Brasatec.DriverException)
            {
                msg = "Driver";
            }
            else if (e is Brimeto.Brasatec.Connection.AlreadyConnectedException)
            {
                msg = "AlreadyConnected";
            }
            else if (e is Brimeto.Brasatec.Connection.AuthorizationException)
            {
                msg = "Authorization";
            }
            else if (e is Brimeto.Brasatec.Connection.ConnectionException)
            {
                msg = "Connection";
            }
            else if (e is Brimeto.Brasatec.Interfaces.TotalStation.Observations.InvalidMeasurementException)
            {
                Brimeto.Brasatec.Interfaces.TotalStation.Observations.InvalidMeasurementException ne = (Brimeto.Brasatec.Interfaces.TotalStation.Observations.InvalidMeasurementException)e;
                if (ne.IsStdDevNotReached)
                {
                    msg += "StdDevNotReached";
                }
                else if (ne.IsTiltOutOfRange)
                {
                    msg += "TiltOutOfRange";
                }
                else if (ne.IsWrongTargetDistance)
                {
                    msg += "WrongTargetDistance";
                }
                else
                {
                    msg += "unknown error";
                }
            }
            else
            {
                msg = "Unknown exception type " + e.GetType().ToString() + " - " + e.Message;
            }

            // For example, a NotConnectedException with message A and no inner exception gives
            // NotConnected:: A, because the appended text already begins with a colon and a space.
            msg = msg + ":" + AddFullExceptionMessage(e);

            return msg;
        }

		/// <summary>
		/// Starts with a colon, a space and the outer message, then appends each inner exception's
		/// message followed by a newline, to the end of the chain. For example, outer A with inner
		/// B gives : AB followed by a newline.
		/// </summary>
		public static string AddFullExceptionMessage(BrasatecException e)
        {
            string message = ": " + e.Message;

            for (System.Exception ex = e.InnerException; ex != null; ex = ex.InnerException)
            {
                message = message + ex.Message + Environment.NewLine;
            }

            return message;
        }

		/// <summary>Measures the distance and angle
		/// </summary>
        [CallableMethod(1)]
        public void Measure(string measurement_type, out double ha, out double va, out double? sd)
        {
            // The outputs get values before the sensor is called; sd stays null unless the result
            // contains a distance.
            sd = null;
            ha = 0.0f;
            va = 0.0f;
            IBrasatecMeasurement measure = _sensor.GetInterface<IBrasatecMeasurement>();

            List<IMeasurementParameter> parameters = new List<IMeasurementParameter>();

            // Enum.Parse is case-sensitive and runs outside the try, so an unknown measurement
            // name throws ArgumentException straight to the caller without passing through
            // HandleExceptions.
            Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementType type =
                (Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementType)Enum.Parse
                (typeof(Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementType), measurement_type);

            // A precision parameter is sent only for distance-only measurements, and only after
            // SetSDevForSingleMeasurement has stored a value.
            if (type == Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementType.DistanceOnly && _sdev.HasValue)
            {
                {
                    IMeasurementParameterDistancePrecision sd_parameter =
                        (IMeasurementParameterDistancePrecision)measure.CreateMeasurementParameter(Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementParameterType.DistancePrecision);

					// The stored deviation is clamped into the sensor's range. With limits 0.001
					// and 0.01, a stored 0.0005 becomes 0.001 and a stored 0.05 becomes 0.01.
					double std_dev = Math.Min(_sdev.Value, sd_parameter.StandardDeviationMaxLimit);
					std_dev = Math.Max(std_dev, sd_parameter.StandardDeviationMinLimit);

					sd_parameter.StandardDeviation = std_dev;
                    parameters.Add(sd_parameter);
                }
            }
            MeasurementSettings settings = new MeasurementSettings(type, parameters.ToArray());

            try
            {
                // Angles are always read from the result, while a distance is read only when the
                // container has one.
                IObservationContainer container = measure.Measure(settings);
                IAngleObservation angle = container.GetObservation<IAngleObservation>();
                ha = angle.Angles.HorizontalAngle;
                va = angle.Angles.VerticalAngle;

                if (container.HasObservation<IDistanceObservation>())
                {
                    IDistanceObservation dist = container.GetObservation<IDistanceObservation>();
                    sd = dist.SlopeDistance;
                }
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(2)]
        public void SetDR()
        {
            try
            {
                // Makes a new direct-reflex target current. _is_setting_target is not raised here,
                // so any TargetChanged event from this call is streamed by OnTargetChanged.
                IBrasatecTargets targets = _sensor.GetInterface<IBrasatecTargets>();
                ITarget target = targets.CreateTarget(Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.DirectReflex);
                targets.SetTarget(target);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(3)]
        public bool BeginIdleAngles()
        {
            // There is no try here, so sensor errors reach the caller without being converted. The
            // return value is always true.
            IBrasatecIdleAngles idle_angles = _sensor.GetInterface<IBrasatecIdleAngles>();
            idle_angles.StartStreamingIdleAngles();
            return true;
        }

        [CallableMethod(4)]
        public void EndIdleAngles()
        {
            IBrasatecIdleAngles idle_angles = _sensor.GetInterface<IBrasatecIdleAngles>();
            idle_angles.StopStreamingIdleAngles();
        }

		public static BrimetoDevice CreateDevice(string driver_path, string driver_name)
        {
            // A null driver from DriverManager is reported as an exception before any sensor is
            // created.
            IDriver driver = DriverManager.Instance.GetDriver(driver_path, driver_name);
            if (driver == null)
            {
                throw new Exception("Unable to create driver!");
            }

            ISensor sensor = driver.CreateSensor();

            // got a sensor, create our device queue object
            int device_id = GetNextDeviceID();

            // The device is fully built before it is published in the table under the lock, so
            // GetDevice never returns a half-built device.
            BrimetoDevice device = new BrimetoDevice(device_id, sensor);

            lock (_lock_obj)
            {
                _devices[device_id] = device;
            }

            return device;
        }

		/// <summary>
		/// True unless the sensor reports the Tracking state; while false, idle angles are not
		/// streamed.
		/// </summary>
		private bool _stream_idle_angle = true;

		/// <summary>
		/// Time the last idle-angle message was sent; MinValue makes the first event always pass
		/// the interval check.
		/// </summary>
		private DateTime _last_idle_angle = DateTime.MinValue;

		/// <summary>
		/// Building a device here directly leaves it out of the table that GetDevice reads; only
		/// CreateDevice registers it.
		/// </summary>
		internal BrimetoDevice(int id, ISensor sensor)
        {
            ID = id;
            _sensor = sensor;
        }

		/// <summary>
		/// Subscribes handlers to whichever of the target, idle-angle and tracking interfaces the
		/// connected sensor offers, and skips any that are missing.
		/// </summary>
		void Setup()
        {
            IBrasatecTargets targets = _sensor.GetInterface<IBrasatecTargets>();
            if (targets != null)
            {
                targets.TargetChanged += new EventHandler<Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetChangedEventArgs>(OnTargetChanged);
            }

            IBrasatecIdleAngles idle_angles = _sensor.GetInterface<IBrasatecIdleAngles>();
            if (idle_angles != null)
            {
                idle_angles.IdleAnglesChanged += (object sender, Brimeto.Brasatec.Interfaces.TotalStation.IdleAnglesEventArgs args) =>
                {
                    if (_stream_idle_angle)
                    {

                        // The check and update of _last_idle_angle happen under a lock on this
                        // device, so when events arrive on several threads, only one passes in
                        // each 100 ms window. For example, events at 0, 50 and 120 ms send the
                        // first and the third.
                        lock (this)
                        {
                            DateTime now = DateTime.Now;
                            TimeSpan elapsed = now - _last_idle_angle;
                            if (elapsed.TotalMilliseconds < STREAMING_INTERVAL_MS)
                            {
                                return;
                            }
                            _last_idle_angle = now;
                        }

                        // The message is built and sent outside the lock, so a slow listener does
                        // not hold up the interval check for later events.
                        IdleAnglesMessage msg = new IdleAnglesMessage();
                        msg.ha = args.Angles.HorizontalAngle;
                        msg.va = args.Angles.VerticalAngle;
                        PopulateStandardStreamingFields(msg);
                        if (StreamMessageReady != null)
                        {
                            StreamMessageReady(msg);
                        }
                    }
                };
            }

            IBrasatecTracking tracking = _sensor.GetInterface<IBrasatecTracking>();
            if (tracking != null)
            {
                tracking.TrackingStateChanged += (object sender, Brimeto.Brasatec.Interfaces.TotalStation.Observations.TrackingStateChangedEventArgs args) =>
                {
                    TrackingState status = args.TrackingState;

                    LogMessage("Tracking state is now " + status.ToString(), false);

                    // Only the state whose name is exactly Tracking turns idle-angle streaming
                    // off; any other state turns it back on.
                    _stream_idle_angle = status.ToString() == "Tracking" ? false : true;
                };

                tracking.NewTrackingObservations += (object sender, Brimeto.Brasatec.Interfaces.TotalStation.Observations.TrackingObservationsEventArgs args) =>
                {
                    double va, ha;
                    double? sd = null;
                    // Each tracking observation is forwarded at once, with no throttle, unlike
                    // idle angles. sd stays null when the packet has no distance.
                    IObservationContainer packet = args.GetMeasurement();
                    IAngleObservation angle = packet.GetObservation<IAngleObservation>();
                    SphericalAngles angles = angle.Angles;
                    ha = angles.HorizontalAngle;
                    va = angle.Angles.VerticalAngle;

                    if (packet.HasObservation<IDistanceObservation>())
                    {
                        IDistanceObservation dist = packet.GetObservation<IDistanceObservation>();
                        sd = dist.SlopeDistance;
                    }


                    TrackingMeasureMessage msg = new TrackingMeasureMessage();
                    msg.ha = ha;
                    msg.va = va;
                    msg.sd = sd;

                    PopulateStandardStreamingFields(msg);
                    if (StreamMessageReady != null)
                    {
                        StreamMessageReady(msg);
                    }

                };
            }
        }

		/// <summary>
		/// Fills the shared status fields from the sensor's current state. A field whose interface
		/// or target kind is absent keeps the value the message already had.
		/// </summary>
		void PopulateStandardStreamingFields(StreamMessage msg)
        {
            IBrasatecTracking tracking = _sensor.GetInterface<IBrasatecTracking>();

            if (tracking != null)
            {
                msg.tracking_state = tracking.TrackingState.ToString();
            }

            IBrasatecTargets targets = _sensor.GetInterface<IBrasatecTargets>();
            // The current target is fetched on each call, so the fields describe the target at the
            // moment the message is sent.
            ITarget target = targets.GetTarget();
            if (target is IPrismAdvancedTarget)
            {
                IPrismAdvancedTarget ptarg = (IPrismAdvancedTarget)target;
                msg.target_state = ptarg.State.ToString();
                msg.working_mode = ptarg.WorkingMode.ToString();
            }

            // Targets of these three kinds are reported as Active. Any other target, including a
            // null one, is reported as Passive.
            if (target is IBrimeto360Target ||
               target is IBrimetoMultiTrackTarget ||
               target is IBrimetoActiveTrack360Target)
            {
                msg.active = "Active";
            }
            else
            {
                msg.active = "Passive";
            }
        }

		/// <summary>
		/// Writes fixed not-tracking and unlocked values without asking the sensor.
		/// </summary>
		void PopulateStandardStreamingFieldsNotTracking(StreamMessage msg)
        {
            msg.tracking_state = "NotTracking";
            msg.target_state = "Unlocked";
        }

		public void ConnectUSB()
        {
            // Connect errors go through HandleExceptions, which always throws, so Setup runs only
            // after a successful connection.
            ConnectionType type = ConnectionType.USB;
            ConnectionSettings settings = new ConnectionSettings(type);
            try
            {
                _sensor.Connect(settings);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
            this.Setup();
        }

		public void ConnectBluetooth(int port)
        {
            try
            {
                ConnectionType type = ConnectionType.Bluetooth;
                // A null parameter means this connection kind is not available, and it is reported
                // as an exception before any connect attempt.
                IConnectionParameter parameter = _sensor.CreateConnectionParameter(ConnectionParameterType.BluetoothSettings);
                if (parameter == null)
                {
                    throw new System.Exception("No suitable bluetooth connection available, hardware compatibility issues?");
                }
                ConnectionSettings settings = new ConnectionSettings(type, new List<IConnectionParameter> { parameter });
                // The port is set only when the settings expose Bluetooth parameters; otherwise
                // the parameter is used as created.
                IConnectionParameterBluetoothSettings parms = settings.GetParameter<IConnectionParameterBluetoothSettings>();
                if (parms != null)
                {
                    parms.Port = port;
                }

                _sensor.Connect(settings);
                // Setup is inside the try, so its failures are also converted by HandleExceptions.
                this.Setup();
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		public void ConnectBluetoothSocket(string address)
        {
            try
            {
                ConnectionType type = ConnectionType.BluetoothSocket;
                // The socket variant addresses the device by a text address rather than a port
                // number, otherwise following ConnectBluetooth.
                IConnectionParameter parameter = _sensor.CreateConnectionParameter(ConnectionParameterType.BluetoothSocketSettings);
                if (parameter == null)
                {
                    throw new System.Exception("No suitable bluetooth socket connection available, hardware compatibility issues?");
                }
                ConnectionSettings total_station_connection_settings = new ConnectionSettings(type, new List<IConnectionParameter> { parameter });
                IConnectionParameterBluetoothSocketSettings bluetooth_connection_settings = total_station_connection_settings.GetParameter<IConnectionParameterBluetoothSocketSettings>();
                if (bluetooth_connection_settings != null)
                {
                    bluetooth_connection_settings.BluetoothParameter = bluetooth_connection_settings.CreateBluetoothParameter(address);
                }
                _sensor.Connect(total_station_connection_settings);
                this.Setup();
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		public void ConnectBluetoothRadio(int port, int channel, int networkid)
        {
            // Parameter creation runs outside the try. A connect failure here is rethrown with an
            // Unable to connect prefix and the library message, instead of being converted to a
            // code.
            ConnectionType type = ConnectionType.BluetoothRadio;
            IConnectionParameter parameter = _sensor.CreateConnectionParameter(ConnectionParameterType.BluetoothRadioSettings);
            ConnectionSettings settings = new ConnectionSettings(type, new List<IConnectionParameter> { parameter });

            IConnectionParameterBluetoothRadioSettings parms = settings.GetParameter<IConnectionParameterBluetoothRadioSettings>();
            if (parms != null)
            {
                parms.BluetoothParameter = parms.CreateBluetoothParameter(port);
                parms.Channel = channel;
                parms.NetworkId = networkid;
            }
            try
            {
                _sensor.Connect(settings);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("Unable to connect to device! Error :- " + e.Message);
            }
            this.Setup();
        }

		public void ConnectBluetoothRadioSocket(string address, int channel, int networkid)
        {
            // Uses the same BluetoothRadio type and settings as ConnectBluetoothRadio, but the
            // Bluetooth side is addressed by text instead of a port.
            ConnectionType type = ConnectionType.BluetoothRadio;
            IConnectionParameter parameter = _sensor.CreateConnectionParameter(ConnectionParameterType.BluetoothRadioSettings);
            ConnectionSettings total_station_connection_settings = new ConnectionSettings(type, new List<IConnectionParameter> { parameter });

            IConnectionParameterBluetoothRadioSettings radio_connection_settings = total_station_connection_settings.GetParameter<IConnectionParameterBluetoothRadioSettings>();
            if (radio_connection_settings != null)
            {
                radio_connection_settings.BluetoothParameter = radio_connection_settings.CreateBluetoothParameter(address);
                radio_connection_settings.Channel = channel;
                radio_connection_settings.NetworkId = networkid;
            }
			try
            {
                _sensor.Connect(total_station_connection_settings);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("Unable to connect to device! Error :- " + e.Message);
            }
            this.Setup();
        }

		public void ConnectRadio(int port, int channel, int networkid)
        {
            // Channel, network id and port are applied together, and only if the settings expose
            // the radio parameter.
            ConnectionType type = ConnectionType.Radio;
            IConnectionParameter parameter = _sensor.CreateConnectionParameter(ConnectionParameterType.RadioSettings);
            ConnectionSettings settings = new ConnectionSettings(type, new List<IConnectionParameter> { parameter });

            IConnectionParameterRadioSettings parms = settings.GetParameter<IConnectionParameterRadioSettings>();
            if (parms != null)
            {
                parms.Channel = channel;
                parms.NetworkId = networkid;
                parms.Port = port;
            }
            try
            {
                _sensor.Connect(settings);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("Unable to connect to device! Error :- " + e.Message);
            }
            this.Setup();
        }

		[CallableMethod(7)]
        public void GetPowerSource(out PowerSourceInfo power_source)
        {
            power_source = null;

            try
            {
                // A new PowerSourceInfo is filled on each call. For a source that is neither
                // external nor an internal battery, only name is set.
                power_source = new PowerSourceInfo();

                var power = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.Power.IBrasatecPower>();
                var current_source = power.CurrentPowerSource;

                power_source.name = current_source.Name;

                if (current_source is Brimeto.Brasatec.Interfaces.Power.IExternalPower)
                {
                    power_source.type = "external";
                }
                else if (current_source is Brimeto.Brasatec.Interfaces.Power.IInternalBattery)
                {
                    Brimeto.Brasatec.Interfaces.Power.IInternalBattery bat = (Brimeto.Brasatec.Interfaces.Power.IInternalBattery)current_source;
                    power_source.type = "internal";
                    power_source.battery_state = bat.State.ToString();
                    power_source.level = bat.Level;
                    power_source.charging_state = bat.ChargingState.ToString();
                }
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(8)]
        public void SetTrackLightConfiguration(string light_state)
        {
            try
            {
                var trackLight = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.TotalStation.IBrasatecTrackLight>();
                if (trackLight == null)
                {
                    throw new System.Exception("No track light interface available!");
                }
                // Only the exact text On turns the light on; any other text, null included, turns
                // it off.
                if (light_state == "On")
                {
                    trackLight.SetTrackLightState(Brimeto.Brasatec.Interfaces.TotalStation.TrackLightState.On);
                }
                else
                {
                    trackLight.SetTrackLightState(Brimeto.Brasatec.Interfaces.TotalStation.TrackLightState.Off);
                }
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(9)]
        public void SetLaserPointer(bool turn_on)
        {
            try
            {
                IBrasatecTargets targets = _sensor.GetInterface<IBrasatecTargets>();
                ITarget target = targets.GetTarget();

                // For any target other than direct reflex or high-precision, the call returns
                // without a change and without an error.
                if (target.TargetType != TargetType.DirectReflex &&
                    target.TargetType != TargetType.HighPrecisionTarget)
                {
                    return;
                }

                // The current target is changed in place and then set again, so its other settings
                // are kept.
                IDirectReflexTarget dr_target = target as IDirectReflexTarget;
                dr_target.UseLaserPointer = turn_on;

                targets.SetTarget(target);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(10)]
        public void SetTiltCompensator(bool turn_on)
        {
            try
            {
                var compensator = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.Tilt.IBrasatecTiltCompensator>();
                // A sensor without a compensator is reported as an error and converted like any
                // other.
                if (compensator == null)
                {
                    throw new System.Exception("No compensator available!");
                }

                if (turn_on) // enable
                {
                    compensator.EnableCompensator();
                }
                else
                {
                    compensator.DisableCompensator();
                }
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		/// <summary>
		/// Changes made inside SetTargetType are skipped through _is_setting_target. Other changes
		/// stream a TargetChangedMessage with fixed not-tracking, unlocked status.
		/// </summary>
		void OnTargetChanged(object sender, Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetChangedEventArgs e)
        {
            if (_is_setting_target)
            {
                return;
            }

			IBrasatecTargets targets = _sensor.GetInterface<IBrasatecTargets>();
			ITarget tgt = targets.GetTarget();

            try
            {
                TargetChangedMessage msg = new TargetChangedMessage();
                PopulateStandardStreamingFieldsNotTracking(msg);
				if (StreamMessageReady != null)
				{
					StreamMessageReady(msg);
				}
			}
			catch (System.Exception ex)
            {
                // An error here is sent out as a failed stream message instead of being thrown
                // back into the sensor's event.
                HandleStreamingExceptions(ex);
            }
        }

		/// <summary>
		/// The target type and working mode arrive as plain numbers and are cast straight to the
		/// library enums. The prism id is used only by the prism types that carry an id.
		/// </summary>
		[CallableMethod(11)]
        public void SetTargetType(int target_type_int, int prism_channel_id, int working_mode)
        {
            try
            {
                var targ = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.TotalStation.Targets.IBrasatecTargets>();

                Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType target_type = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType)target_type_int;

                // A type the sensor does not support is rejected before the switch. A supported
                // type with no case below is rejected with a different message.
                bool supported = targ.IsSupported(target_type);
                if (supported)
                {
                    ITarget target = null;

                    switch (target_type)
                    {
                        case Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.DirectReflex:
                            target = targ.CreateTarget(Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.DirectReflex);
                            // The flag is raised only around SetTarget, so OnTargetChanged ignores
                            // any TargetChanged event raised during that call.
                            _is_setting_target = true;
                            targ.SetTarget(target);
                            _is_setting_target = false;
                            break;
                        case Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.ActiveTrack360:
                            target = targ.CreateTarget(Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.ActiveTrack360);
                            _is_setting_target = true;
                            targ.SetTarget(target);
                            _is_setting_target = false;
                            break;
                        case Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.LeicaPrism:
                            target = targ.CreateTarget(Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.LeicaPrism);
                            _is_setting_target = true;
                            targ.SetTarget(target);
                            _is_setting_target = false;
                            break;
                        case Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoActiveTrack360:
                            {
                                // This type and the prism types below are cast to their typed
                                // interfaces to set the working mode; the cast throws if the
                                // created target does not implement the interface.
                                Brimeto.Brasatec.Interfaces.TotalStation.Targets.IBrimetoActiveTrack360Target typed_target = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.IBrimetoActiveTrack360Target)targ.CreateTarget(Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoActiveTrack360);

                                typed_target.WorkingMode = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.WorkingMode)working_mode;

                                _is_setting_target = true;
                                targ.SetTarget(typed_target);
                                _is_setting_target = false;
                            }
                            break;
                        case Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoPrism:
                            {
                                Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismAdvancedTarget typed_target = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismAdvancedTarget)targ.CreateTarget(Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoPrism);
                                typed_target.WorkingMode = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.WorkingMode)working_mode;

                                // Prism types that carry an id are also cast to the id interface
                                // so that the channel can be set.
                                Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismIdTarget id_target = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismIdTarget)typed_target;
                                id_target.TargetId = prism_channel_id;

                                _is_setting_target = true;
                                targ.SetTarget(typed_target);
                                _is_setting_target = false;
                            }
                            break;
                        case Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoMultiTrack:
                            {
                                Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismAdvancedTarget typed_target = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismAdvancedTarget)targ.CreateTarget(Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoMultiTrack);
                                typed_target.WorkingMode = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.WorkingMode)working_mode;
                                _is_setting_target = true;
                                targ.SetTarget(typed_target);
                                _is_setting_target = false;
                            }
                            break;
                        case Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoMultiTrackPrism:
                            {
                                Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismAdvancedTarget typed_target = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismAdvancedTarget)targ.CreateTarget(Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoMultiTrackPrism);
                                typed_target.WorkingMode = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.WorkingMode)working_mode;

                                Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismIdTarget id_target = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismIdTarget)typed_target;
                                id_target.TargetId = prism_channel_id;

                                _is_setting_target = true;
                                targ.SetTarget(typed_target);
                                _is_setting_target = false;
                            }
                            break;
                        case Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoPrism360:
                            {
                                Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismAdvancedTarget typed_target = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismAdvancedTarget)targ.CreateTarget(Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoPrism360);
                                typed_target.WorkingMode = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.WorkingMode)working_mode;

                                Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismIdTarget id_target = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismIdTarget)typed_target;
                                id_target.TargetId = prism_channel_id;

                                _is_setting_target = true;
                                targ.SetTarget(typed_target);
                                _is_setting_target = false;
                            }
                            break;
                        case Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoPrism360Mini:
                            {
                                Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismAdvancedTarget typed_target = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismAdvancedTarget)targ.CreateTarget(Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType.BrimetoPrism360Mini);
                                typed_target.WorkingMode = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.WorkingMode)working_mode;

                                Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismIdTarget id_target = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismIdTarget)typed_target;
                                id_target.TargetId = prism_channel_id;

                                _is_setting_target = true;
                                targ.SetTarget(typed_target);
                                _is_setting_target = false;
                            }
                            break;
                        default:
                            throw new Exception("Unsupported measure mode!");
                    }
                }
                else
                {
                    throw new Exception("Unsupported target type!");
                }
            }
            catch (System.Exception e)
            {
                // Clears the flag in case SetTarget threw while it was raised, so later target
                // changes are streamed again.
                _is_setting_target = false;
                HandleExceptions(e);
            }
        }

		[CallableMethod(12)]
        public void SetSDevForSingleMeasurement(double sd)
        {
            // Stores the deviation for later distance-only measurements. It is clamped to the
            // sensor's limits only when a measurement uses it, and it stays set until replaced.
            try
            {
                _sdev = sd;
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		/// <summary>
		/// Null until SetSDevForSingleMeasurement runs; while it is null, distance-only
		/// measurements send no precision parameter.
		/// </summary>
		double? _sdev;

		/// <summary>
		/// Raised by SetTargetType around its own SetTarget calls so that OnTargetChanged ignores
		/// the events they cause.
		/// </summary>
		bool _is_setting_target = false;

		/// <summary>
		/// Set by the constructor; every sensor operation goes through its GetInterface.
		/// </summary>
		ISensor _sensor = null;

		[CallableMethod(13)]
		public void GetTargetType(out int target_type_int, out int prism_channel_id)
        {
            // The id stays 0 for targets that do not carry a prism id. This method has no try, so
            // sensor errors reach the caller without being converted.
            target_type_int = 0;
            prism_channel_id = 0;

            IBrasatecTargets targets = _sensor.GetInterface<IBrasatecTargets>();
			ITarget target = targets.GetTarget();
            Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType target_type = target.TargetType;
            target_type_int = (int)target_type;

            if (target is Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismIdTarget)
            {
                Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismIdTarget prism_target = (Brimeto.Brasatec.Interfaces.TotalStation.Targets.IPrismIdTarget)target;
                prism_channel_id = prism_target.TargetId;
            }
        }

		[CallableMethod(14)]
		public void GetTargetTypes(out string target_type_list)
        {
            target_type_list = null;
            try
            {
                IBrasatecTargets targets = _sensor.GetInterface<IBrasatecTargets>();
				IEnumerable<Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType> target_types = targets.ListSupportedTargetTypes();
                List<Brimeto.Brasatec.Interfaces.TotalStation.Targets.TargetType> target_types_list = target_types.ToList();
                foreach (var type in target_types_list)
                {
                    // Each type name is quoted and followed by a space, for example "DirectReflex"
                    // "LeicaPrism" with a trailing space. The string stays null when the sensor
                    // lists none.
                    target_type_list += "\"" + type + "\" ";
                }
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(15)]
		public void StartTracking(int tracking_mode)
        {
            try
            {
                IBrasatecTracking tracking = _sensor.GetInterface<IBrasatecTracking>();
                // tracking_mode is a plain number cast to the library's TrackingMode.
                tracking.StartTracking((Brimeto.Brasatec.Interfaces.TotalStation.Observations.TrackingMode)tracking_mode);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(16)]
		public void StopTracking()
        {
            try
            {
                IBrasatecTracking tracking = _sensor.GetInterface<IBrasatecTracking>();
                tracking.StopTracking();
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(17)]
        public void BeginMeasure(string measurement_type)
        {
            IBrasatecMeasurement measure = _sensor.GetInterface<IBrasatecMeasurement>();

            List<IMeasurementParameter> parameters = new List<IMeasurementParameter>();

            Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementType type = (Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementType)Enum.Parse(typeof(Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementType), measurement_type);

            // Unlike Measure, the precision parameter is added only when the sensor lists at least
            // one parameter type for this measurement.
            if (type == Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementType.DistanceOnly && _sdev.HasValue)
            {
                IEnumerable<Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementParameterType> parameter_types = measure.ListSupportedMeasurementParameterTypes(type);
                List<Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementParameterType> parameter_type_list = parameter_types.ToList();

                if (parameter_type_list.Count > 0)
                {
                    IMeasurementParameterDistancePrecision sd_parameter =
                        (IMeasurementParameterDistancePrecision)measure.CreateMeasurementParameter(Brimeto.Brasatec.Interfaces.TotalStation.Observations.MeasurementParameterType.DistancePrecision);

					double std_dev = Math.Min(_sdev.Value, sd_parameter.StandardDeviationMaxLimit);
					std_dev = Math.Max(std_dev, sd_parameter.StandardDeviationMinLimit);

					sd_parameter.StandardDeviation = std_dev;
                    parameters.Add(sd_parameter);
                }
            }
            MeasurementSettings settings = new MeasurementSettings(type, parameters.ToArray());

            try
            {
                // The result is delivered through HandleMeasure rather than returned by this call.
                measure.BeginMeasure(settings, HandleMeasure);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(18)]
		public void ChangeFace()
        {
            try
            {
                var face_interface = _sensor.GetInterface<IBrasatecFace>();
                face_interface.ChangeFace();
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(19)]
        public void GetFace(out string face)
        {
            face = null;
            try
            {
                var face_interface = _sensor.GetInterface<IBrasatecFace>();
                int face_index = (int)face_interface.GetFace();
                // Face index 0 is reported as Face1, and every other value as Face2.
                face = face_index == 0 ? "Face1" : "Face2";
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(20)]
		public void GetSupportedJoystickTurnTypes(out string turntypes)
        {
            turntypes = null;

            try
            {
                IBrasatecJoystick stick = _sensor.GetInterface<IBrasatecJoystick>();
                // Turn types are quoted and separated by spaces; the string stays null when the
                // list is empty.
                IEnumerable<JoystickTurnType> types = stick.ListSupportedTurnTypes();
                var type_list = types.ToList();

                foreach (var type in type_list)
                {
                    turntypes += "\"" + type + "\" ";
                }
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(21)]
        public void JoystickTurn(string turn_type, int speed)
        {
            try
            {
                IBrasatecJoystick stick = _sensor.GetInterface<IBrasatecJoystick>();
                // StartJoystick is the synchronous counterpart of the BeginStartJoystick call used
                // by BeginJoystickTurn, and both build their turn with the same helper.
                stick.StartJoystick(CreateJoystickTurn(stick, turn_type, speed));
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        IJoystickTurn CreateJoystickTurn(IBrasatecJoystick stick, string turn_type, int speed)
        {
            // A direction-preset turn is always requested; turn_type and speed are applied only if
            // the returned turn supports presets.
            IJoystickTurn turn = stick.CreateTurn(JoystickTurnType.DirectionPreset);

            if (turn is IJoystickTurnPresetDirection)
            {
                IJoystickTurnPresetDirection dir_preset = (IJoystickTurnPresetDirection)turn;
                double maxspeed = dir_preset.MaximumSpeed;

                // Text other than Left, Right, Up or Down leaves the preset as it was created.
                if (turn_type == "Left")
                {
                    dir_preset.Preset = DirectionPreset.Left;
                }
                else if (turn_type == "Right")
                {
                    dir_preset.Preset = DirectionPreset.Right;
                }
                else if (turn_type == "Up")
                {
                    dir_preset.Preset = DirectionPreset.Up;
                }
                else if (turn_type == "Down")
                {
                    dir_preset.Preset = DirectionPreset.Down;
                }
                // speed is a percentage of the sensor's maximum, so a maximum of 2.0 with speed 25
                // gives 0.5. Values outside 0 to 100 are passed on without change.
                dir_preset.Speed = ((maxspeed * speed) / 100.0f);
            }
            return turn;
        }

        [CallableMethod(22)]
        public void JoystickStop()
        {
            try
            {
                IBrasatecJoystick stick = _sensor.GetInterface<IBrasatecJoystick>();

                stick.StopJoystick();
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(23)]
		public void SetRadioChannel(int channel)
        {
            try
            {
                IBrasatecRadioConfiguration radio = _sensor.GetInterface<IBrasatecRadioConfiguration>();
                // Each call builds a new transceiver configuration and sets only the channel, so
                // every other field keeps the value CreateRadioConfiguration gave it.
                Brimeto.Brasatec.Interfaces.RadioConfiguration.IRadioConfiguration properties = radio.CreateRadioConfiguration(Brimeto.Brasatec.Interfaces.RadioConfiguration.RadioMode.Transceiver);

                properties.Channel = channel;
                radio.SetRadioConfiguration(properties);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(24)]
        public void SetNetworkId(int networkid)
        {
            try
            {
                IBrasatecRadioConfiguration radio = _sensor.GetInterface<IBrasatecRadioConfiguration>();
                // As in SetRadioChannel, only the network id is set on a new transceiver
                // configuration.
                Brimeto.Brasatec.Interfaces.RadioConfiguration.IRadioConfiguration properties = radio.CreateRadioConfiguration(Brimeto.Brasatec.Interfaces.RadioConfiguration.RadioMode.Transceiver);

                properties.NetworkId = networkid;
                radio.SetRadioConfiguration(properties);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(25)]
		public void TurnToAngle(double horz, double vert)
        {
            try
            {
                var turn = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.Servo.IBrasatecServo>();

                // This is the synchronous counterpart of BeginTurnToAngle, which reports
                // completion through a stream message instead.
                var angleparm = turn.CreateTurnToParameter(TurnToParameterType.Angles) as ITurnToParameterAngle;
                angleparm.Angles = new SphericalAngles(horz, vert);
                turn.TurnTo(angleparm);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }

        }

        [CallableMethod(26)]
        public void GetTiltObservations(out double sighting_axis, out double trunion_axis)
        {
            sighting_axis = 0;
            // Both outputs stay 0 if the sensor throws, and the catch rethrows the converted
            // error.
            trunion_axis = 0;

            try
            {
                var tilt = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.Tilt.IBrasatecTilt>();

                var angles = tilt.GetTilt();
                sighting_axis = angles.Sighting;
                trunion_axis = angles.Trunnion;
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(27)]
        public void GetTrackLightTypeList(out string track_light_type_list)
        {
            track_light_type_list = null;

            try
            {
                var trackLight = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.TotalStation.IBrasatecTrackLight>();
                if (trackLight == null)
                {
                    // With no track-light interface, the result is the unquoted word null, unlike
                    // GetSearchTypeList, which returns it in quotes.
                    track_light_type_list = "null";
                    return;
                }
                IEnumerable<Brimeto.Brasatec.Interfaces.TotalStation.TrackLightState> lights = trackLight.ListSupportedTrackLightStates();
                var light_types = lights.ToList();

                foreach (var type in light_types)
                {
                    track_light_type_list += "\"" + type + "\" ";
                }
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(28)]
        public void Search(double horz, double vert)
        {
            try
            {
                IBrasatecSearch search = _sensor.GetInterface<IBrasatecSearch>();
                // The search uses the relative horizontal and vertical angle parameter filled with
                // the two given angles.
                ISearchParameter type = search.CreateParameter(Brimeto.Brasatec.Interfaces.TotalStation.Search.SearchParameterType.RelativeHorizontalVerticalAngles);
                var angles = (type as ISearchParameterRelativeAngles);

                angles.HorizontalAngle = horz;
                angles.VerticalAngle = vert;

                search.Search(type);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(29)]
        public void GetSearchTypeList(out string search_type_list)
        {
            search_type_list = null;

            try
            {
                IBrasatecSearch search = _sensor.GetInterface<IBrasatecSearch>();
                if (search == null)
                {
                    search_type_list = "\"null\"";
                    return;
                }
                // Types are quoted and separated by spaces; the string stays null when the list is
                // empty.
                IEnumerable<Brimeto.Brasatec.Interfaces.TotalStation.Search.SearchParameterType> types = search.ListSupportedParameterTypes();
                var type_list = types.ToList();

                foreach (var type in type_list)
                {
                    search_type_list += "\"" + type + "\" ";
                }
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(30)]
        public void GetRelativeSearchRangeList(out double horizontal_angle_minimum, out double horizontal_angle_maximum, out double vertical_angle_minimum, out double vertical_angle_maximum)
        {
            // These keep the -9.9E29 marker when the sensor has no search interface or no
            // relative-angle parameter.
            horizontal_angle_minimum = -9.9E29;
            horizontal_angle_maximum = -9.9E29;
            vertical_angle_minimum = -9.9E29;
            vertical_angle_maximum = -9.9E29;

            try
            {
                IBrasatecSearch search = _sensor.GetInterface<IBrasatecSearch>();
                if (search == null)
                {
                    return;
                }
                ISearchParameter parms = search.CreateParameter(Brimeto.Brasatec.Interfaces.TotalStation.Search.SearchParameterType.RelativeHorizontalVerticalAngles);
                if (parms == null)
                {
                    return;
                }
                // The limits are read from a newly created parameter, and no search is started.
                var angles = (parms as ISearchParameterRelativeAngles);

                horizontal_angle_minimum = angles.HorizontalAngleMinimum;
                horizontal_angle_maximum = angles.HorizontalAngleMaximum;
                vertical_angle_minimum = angles.VerticalAngleMinimum;
                vertical_angle_maximum = angles.VerticalAngleMaximum;
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(31)]
        public void BeginCancelMeasure()
        {
            // The measurement interface is fetched outside the try, so an error there reaches the
            // caller without being converted.
            IBrasatecMeasurement measure = _sensor.GetInterface<IBrasatecMeasurement>();
            try
            {
                // When the cancel completes, HandleCancelMeasure streams a MeasureMessage marked
                // as failed.
                measure.BeginCancelMeasure(HandleCancelMeasure);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(32)]
        public void GetTrackLightState(out string light_state)
        {
            light_state = null;

            try
            {
                var trackLight = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.TotalStation.IBrasatecTrackLight>();
                if (trackLight == null)
                {
                    throw new System.Exception("No track light interface available!");
                }
                Brimeto.Brasatec.Interfaces.TotalStation.TrackLightState lightState = trackLight.GetTrackLightState();
                light_state = lightState.ToString();
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(33)]
		public void BeginSearch(double horz, double vert)
        {
            try
            {
                // Takes the same parameters as Search, but completion or failure is reported
                // through HandleBeginSearch.
                IBrasatecSearch search = _sensor.GetInterface<IBrasatecSearch>();
                ISearchParameter type = search.CreateParameter(Brimeto.Brasatec.Interfaces.TotalStation.Search.SearchParameterType.RelativeHorizontalVerticalAngles);
                var angles = (type as ISearchParameterRelativeAngles);

                angles.HorizontalAngle = horz;
                angles.VerticalAngle = vert;

				search.BeginSearch(type, HandleBeginSearch);

			}
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		/// <summary>
		/// EndSearch completes the operation and rethrows any failure, which is then sent as a
		/// failed stream message; a success sends only the standard status fields.
		/// </summary>
		void HandleBeginSearch(IAsyncResult result)
        {
            try
            {
                IBrasatecSearch search = _sensor.GetInterface<IBrasatecSearch>();
                search.EndSearch(result);
                SendStandardStreamMessage();
            }
            catch (System.Exception e)
            {
                HandleStreamingExceptions(e);
            }
        }

        [CallableMethod(34)]
        public void BeginChangeFace()
        {
            try
            {
                // Completion is reported by HandleChangeFace as a ChangeFaceMessage.
                IBrasatecFace face_interface = _sensor.GetInterface<IBrasatecFace>();

				face_interface.BeginChangeFace(HandleChangeFace);

			}
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        void HandleChangeFace(IAsyncResult result)
        {
            try
            {
                IBrasatecFace face_interface = _sensor.GetInterface<IBrasatecFace>();
                face_interface.EndChangeFace(result);

                ChangeFaceMessage msg = new ChangeFaceMessage();
                PopulateStandardStreamingFields(msg);
                if (StreamMessageReady != null)
                {
                    StreamMessageReady(msg);
                }
            }
            catch (System.Exception e)
            {
                HandleStreamingExceptions(e);
            }
        }

        [CallableMethod(35)]
		public void BeginCancelSearch()
        {
            // The search interface is fetched outside the try, so an error there is not converted.
            IBrasatecSearch search = _sensor.GetInterface<IBrasatecSearch>();
            try
            {
                search.BeginCancelSearch(HandleCancelSearch);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		void HandleCancelSearch(IAsyncResult result)
        {
            try
            {
                IBrasatecSearch search = _sensor.GetInterface<IBrasatecSearch>();
                // A completed cancel sends a plain status message, and an error from
                // EndCancelSearch is streamed instead.
                search.EndCancelSearch(result);
                SendStandardStreamMessage();
            }
            catch (System.Exception e)
            {
                HandleStreamingExceptions(e);
            }
        }

		[CallableMethod(36)]
		public void GetSensorModelName(out string model,
                                        out string name,
                                        out string serial_number,
                                        out string firmware)
        {
            model = null;
            name = null;
            serial_number = null;
            firmware = null;

            try
            {
                // Each property is read only when the sensor reports it; missing ones stay null.
                IBrasatecSensorProperties props = _sensor.GetInterface<IBrasatecSensorProperties>();

                var modelprop = props.GetProperty<ISensorModelProperty>(SensorPropertyType.Model);
                if (modelprop != null)
                {
                    model = modelprop.Value.ToString();
                }
                var nameprop = props.GetProperty<ISensorNameProperty>(SensorPropertyType.Name);
                if (nameprop != null)
                {
                    name = nameprop.Value.ToString();
                }

                var serialprop = props.GetProperty<ISensorSerialNumberProperty>(SensorPropertyType.SerialNumber);
                if (serialprop != null)
                {
                    serial_number = serialprop.Value.ToString();
                }

                var firmwareprop = props.GetProperty<ISensorFirmwareProperty>(SensorPropertyType.Firmware);
                if (firmwareprop != null)
                {
                    firmware = firmwareprop.Value.ToString();
                }
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(37)]
		public void GetPressure(out bool supported, out double pressure)
        {
            pressure = -9.9E29; // invalid.
            // supported stays true whenever a pressure interface exists, even if reading it then
            // throws.
            supported = true;

            Brimeto.Brasatec.Interfaces.IBrasatecPressure press = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.IBrasatecPressure>();
            if (press == null)
            {
                supported = false;
                return;
            }

            try
            {
                pressure = press.GetPressure();
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(38)]
		public void GetDRRanges(out double minimum_range, out double maximum_range)
        {
            minimum_range = -9.9E29; // invalid.
            maximum_range = -9.9E29; // invalid.

            IBrasatecTargets targets = _sensor.GetInterface<IBrasatecTargets>();
            if (targets == null)
            {
                throw new Exception("No target interface available!");
            }
            // The ranges are read from a new high-precision target, not from the current one, and
            // that target is never applied.
            ITarget targ = targets.CreateTarget(TargetType.HighPrecisionTarget);
            IDirectReflexAdvancedTarget advtarg = (IDirectReflexAdvancedTarget)targ;
            if (advtarg == null)
            {
                throw new Exception("No direct reflex advanced target available!");
            }

			try
            {
                minimum_range = advtarg.DRSearchRangeMinLimit;
                maximum_range = advtarg.DRSearchRangeMaxLimit;
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(39)]
		public void SetDRRanges(double minimum_range, double maximum_range, int use_weak_signal)
        {
            try
            {
                IBrasatecTargets targets = _sensor.GetInterface<IBrasatecTargets>();
                if (targets == null)
                {
                    throw new Exception("No target interface available!");
                }
                // A new high-precision target replaces the current one, so settings held only by
                // the current target are not carried over.
                ITarget targ = targets.CreateTarget(TargetType.HighPrecisionTarget);
                if (targ == null)
                {
                    throw new Exception("No direct reflex advanced target available!");
                }

                IDirectReflexAdvancedTarget advtarg = (IDirectReflexAdvancedTarget)targ;

                advtarg.DRSearchRangeMin = minimum_range;
                advtarg.DRSearchRangeMax = maximum_range;
                // Any nonzero use_weak_signal turns weak signals on.
                advtarg.UseWeakSignal = (use_weak_signal == 0 ? false : true);

                // SetTarget runs without _is_setting_target, so OnTargetChanged handles any event
                // it raises.
                targets.SetTarget(targ);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

		[CallableMethod(40)]
        public void GetLostTargetFollowTimes(out double minimum_time, out double maximum_time)
        {
            minimum_time = -9.9E29; // invalid.
            maximum_time = -9.9E29; // invalid.

            try
            {
                var aim = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.TotalStation.TargetAiming.IBrasatecTargetAimingBeta>();
                if (aim == null)
                {
                    throw new Exception("No target aiming interface available!");
                }

                // Only the follow-time limits are read, and the parameter is not applied.
                var tgtaimpar = aim.CreateParameter(TargetAimingParameterType.LostTargetFollowTime);
                var tgtprm = (ITargetAimingParameterLostTargetFollowTime)tgtaimpar;

                minimum_time = tgtprm.LostTargetFollowTimeMinimum;
                maximum_time = tgtprm.LostTargetFollowTimeMaximum;
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        [CallableMethod(41)]
		public void SetLostTargetFollowTime(double follow_time)
        {
            try
            {
                var aim = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.TotalStation.TargetAiming.IBrasatecTargetAimingBeta>();
                if (aim == null)
                {
                    throw new Exception("No target aiming interface available!");
                }
                var tgtaimpar = aim.CreateParameter(TargetAimingParameterType.LostTargetFollowTime);
                var tgtprm = (ITargetAimingParameterLostTargetFollowTime)tgtaimpar;
                // The time is applied as given, without checking it against the limits reported by
                // GetLostTargetFollowTimes.
                tgtprm.LostTargetFollowTime = follow_time;
                aim.SetTargetAimingParameter(tgtaimpar);
            }
            catch (System.Exception e)
            {
                HandleExceptions(e);
            }
        }

        void HandleCancelMeasure(IAsyncResult result)
        {
            IBrasatecMeasurement measure = _sensor.GetInterface<IBrasatecMeasurement>();
            // A cancelled measurement is still reported as a MeasureMessage, with zero angles and
            // distance and with Ok set to false after the status fields are filled.
            double sd = 0, hz = 0, vt = 0;

            try
            {
                measure.EndCancelMeasure(result);
                MeasureMessage msg = new MeasureMessage();
                msg.ha = hz;
                msg.va = vt;
                msg.sd = sd;
                PopulateStandardStreamingFields(msg);
                msg.Ok = false;
                if (StreamMessageReady != null)
                {
                    StreamMessageReady(msg);
                }
            }
            catch (System.Exception e)
            {
                HandleStreamingExceptions(e);
            }
        }

		/// <summary>
		/// Completes a measurement started by BeginMeasure and streams its angles and, when
		/// observed, its slope distance. EndMeasure rethrows a measurement failure, which is then
		/// streamed as an error.
		/// </summary>
		void HandleMeasure(IAsyncResult result)
        {
            IBrasatecMeasurement measure = _sensor.GetInterface<IBrasatecMeasurement>();

            double? sd = null;
            double hz = 0, vt = 0;
            try
            {
                IObservationContainer container = measure.EndMeasure(result);

                IAngleObservation angle = container.GetObservation<IAngleObservation>();
                hz = angle.Angles.HorizontalAngle;
                vt = angle.Angles.VerticalAngle;

                if (container.HasObservation<IDistanceObservation>())
                {
                    IDistanceObservation dist = container.GetObservation<IDistanceObservation>();
                    sd = dist.SlopeDistance;
                }

                MeasureMessage msg = new MeasureMessage();
                msg.ha = hz;
                msg.va = vt;
                msg.sd = sd;
                PopulateStandardStreamingFields(msg);
                if (StreamMessageReady != null)
                {
                    StreamMessageReady(msg);
                }
            }
            catch (System.Exception e)
            {
                HandleStreamingExceptions(e);
            }
        }

		[CallableMethod(42)]
		public void BeginTurnToAngle(double horz, double vert)
		{
			try
			{
				var turn = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.Servo.IBrasatecServo>();

				var angleparm = turn.CreateTurnToParameter(TurnToParameterType.Angles) as ITurnToParameterAngle;
				angleparm.Angles = new SphericalAngles(horz, vert);
				turn.BeginTurnTo(angleparm, HandleTurnToAngle);
			}
			catch (System.Exception e)
			{
				HandleExceptions(e);
			}
		}

		/// <summary>
		/// Completion of BeginTurnToAngle sends a plain status message, and a failure becomes a
		/// failed stream message.
		/// </summary>
		void HandleTurnToAngle(IAsyncResult result)
		{
			try
			{
				var turn = _sensor.GetInterface<Brimeto.Brasatec.Interfaces.Servo.IBrasatecServo>();
				turn.EndTurnTo(result);
				SendStandardStreamMessage();
			}
			catch (System.Exception e)
			{
				HandleStreamingExceptions(e);
			}
		}

		[CallableMethod(43)]
		public void BeginJoystickTurn(string turn_type, int speed)
		{
			try
			{
				IBrasatecJoystick stick = _sensor.GetInterface<IBrasatecJoystick>();
				// The turn is built by the same helper as in JoystickTurn, so the same direction
				// names and speed percentage apply.
				stick.BeginStartJoystick(CreateJoystickTurn(stick, turn_type, speed), HandleJoystickTurn);
			}
			catch (System.Exception e)
			{
				HandleExceptions(e);
			}
		}

		void HandleJoystickTurn(IAsyncResult result)
		{
			try
			{
				IBrasatecJoystick stick = _sensor.GetInterface<IBrasatecJoystick>();
				// EndStartJoystick rethrows any start failure, which becomes a failed stream
				// message; success sends a plain status message.
				stick.EndStartJoystick(result);
				SendStandardStreamMessage();
			}
			catch (System.Exception e)
			{
				HandleStreamingExceptions(e);
			}
		}

		[CallableMethod(44)]
		public void BeginJoystickStop()
		{
			try
			{
				IBrasatecJoystick stick = _sensor.GetInterface<IBrasatecJoystick>();
				stick.BeginStopJoystick(HandleJoystickStop);
			}
			catch (System.Exception e)
			{
				HandleExceptions(e);
			}
		}

		void HandleJoystickStop(IAsyncResult result)
		{
			try
			{
				IBrasatecJoystick stick = _sensor.GetInterface<IBrasatecJoystick>();
				// The stop completes the same way as a start: success sends a plain status
				// message, and a failure is streamed.
				stick.EndStopJoystick(result);
				SendStandardStreamMessage();
			}
			catch (System.Exception e)
			{
				HandleStreamingExceptions(e);
			}
		}

		/// <summary>
		/// Sends a bare StreamMessage holding only the status fields, used when a Begin operation
		/// has finished.
		/// </summary>
		void SendStandardStreamMessage()
		{
			StreamMessage msg = new StreamMessage();
			PopulateStandardStreamingFields(msg);
			if (StreamMessageReady != null)
			{
				StreamMessageReady(msg);
			}
		}

		/// <summary>
		/// Uses HandleExceptions only for its message conversion: the exception it always throws is
		/// caught, and its text is streamed with Ok false, so nothing is thrown back into the
		/// sensor's callback or event.
		/// </summary>
		void HandleStreamingExceptions(System.Exception e)
        {
            try
            {
                HandleExceptions(e);
            }
            catch (System.Exception e2)
            {
                StreamMessage msg = new StreamMessage();
                msg.Ok = false;
                msg.ErrorMessage = e2.Message;
                if (StreamMessageReady != null)
                {
                    StreamMessageReady(msg);
                }
            }
        }
    }
}
