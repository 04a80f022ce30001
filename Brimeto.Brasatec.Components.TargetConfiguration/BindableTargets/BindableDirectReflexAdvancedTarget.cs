#region -- Using statements

using System.ComponentModel;
using Brimeto.Brasatec.Interfaces.TotalStation.Targets;

#endregion

namespace Brimeto.Brasatec.Components.TargetConfiguration.BindableTargets
{
    /// <summary>
    /// Data adapter for <see cref="IDirectReflexAdvancedTarget"/> to implement <see cref="INotifyPropertyChanged"/>.
    /// </summary>
    internal class BindableDirectReflexAdvancedTarget : IDirectReflexAdvancedTarget, INotifyPropertyChanged
    {
        /// <summary>
        /// Every read and write passes straight through to the wrapped target. The adapter keeps no
        /// values of its own, so it always reports what the target holds.
        /// </summary>
        private readonly IDirectReflexAdvancedTarget _target;

        /// <summary>
        /// Initializes a new instance of a bindable adapter for <see cref="IDirectReflexAdvancedTarget"/>.
        /// </summary>
        /// <param name="target">The target to adapt.</param>
        public BindableDirectReflexAdvancedTarget(IDirectReflexAdvancedTarget target)
        {
            _target = target;
        }

        /// <summary>
        /// Event triggered on a property of the target changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The target type.
        /// </summary>
        public TargetType TargetType { get { return _target.TargetType; } }

        /// <summary>
        /// Do laser should be used to measure with
        /// the target.
        /// </summary>
        public bool UseLaserPointer
        {
            get { return _target.UseLaserPointer; }
            set
            {
                _target.UseLaserPointer = value;
                // The event is raised after the write, so handlers reading the property see the
                // new value.
                OnPropertyChanged(new PropertyChangedEventArgs("UseLaserPointer"));
            }
        }

        /// <summary>
        /// If true works on weak DR+ signal, otherwise use
        /// standard DR signal.
        /// </summary>
        public bool UseWeakSignal
        {
            get { return _target.UseWeakSignal; }
            set
            {
                _target.UseWeakSignal = value;
                OnPropertyChanged(new PropertyChangedEventArgs("UseWeakSignal"));
            }
        }

        /// <summary>
        /// Lower limit of searcher range
        /// Units represented in meters.
        /// </summary>
        public double DRSearchRangeMinLimit
        {
            // The limits are read only and raise no events; bound range controls take them once,
            // when the groups are built.
            get
            {
                return _target.DRSearchRangeMinLimit;
            }
        }
        
        /// <summary>
        /// Upper limit of searcher range.
        /// Units represented in meters.
        /// </summary>
        public double DRSearchRangeMaxLimit
        {
            get
            {
                return _target.DRSearchRangeMaxLimit;
            }
        }
        
        /// <summary>
        /// Lower limit of searcher range.
        /// Units represented in meters.
        /// </summary>
        public double DRSearchRangeMin
        {
            get
            {
                return _target.DRSearchRangeMin;
            }
            set
            {
                _target.DRSearchRangeMin = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DRSearchRangeMin"));
                // Both range properties are announced on either write, so controls bound to the
                // minimum and the maximum both re-read from the target after any change to one of
                // them.
                OnPropertyChanged(new PropertyChangedEventArgs("DRSearchRangeMax"));
            }
        }

        /// <summary>
        /// Upper limit of searcher range.
        /// Units represented in meters.
        /// </summary>
        public double DRSearchRangeMax
        {
            get
            {
                return _target.DRSearchRangeMax;
            }
            set
            {
                _target.DRSearchRangeMax = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DRSearchRangeMax"));
                OnPropertyChanged(new PropertyChangedEventArgs("DRSearchRangeMin"));
            }
        }

        /// <summary>
        /// Gets the ability to use laser pointer
        /// on current device for a particular target.
        /// </summary>
        public bool IsLaserSupported
        {
            get { return _target.IsLaserSupported; }
        }

        /// <summary>
        /// Triggers the <see cref="PropertyChanged" /> event.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the handler to a local keeps a subscriber removed on another thread between
            // the null check and the call from leaving a null delegate to invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
