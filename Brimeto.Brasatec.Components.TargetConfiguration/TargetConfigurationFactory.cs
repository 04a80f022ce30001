/*
 * Builds the configuration groups a settings view shows for a target, one group per target
 * interface the object implements. CreateConfigurationGroups tests the target against each
 * interface with independent checks, so a target implementing several interfaces gets several
 * groups, and one implementing none, or a null target, gets an empty list. Each group holds
 * TargetConfigurationItem entries that pair a label with a control builder from the supplied
 * factory. Each builder is told which property of which object to bind and is seeded with that
 * property's current value. Only the DR Advanced group binds to a
 * BindableDirectReflexAdvancedTarget wrapper instead of the raw target.
 */
#region -- Using statements

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimeto.Brasatec.Components.ControlBuilder;
using Brimeto.Brasatec.Components.ControlBuilder.Builders;
using Brimeto.Brasatec.Components.TargetConfiguration.BindableTargets;
using Brimeto.Brasatec.Interfaces.TotalStation.Targets;

#endregion

namespace Brimeto.Brasatec.Components.TargetConfiguration
{
    /// <summary>
    /// A factory of <see cref="ITargetConfigurationGroup"/>.
    /// </summary>
    public class TargetConfigurationFactory : ITargetConfigurationFactory
    {
        /// <summary>
        /// Creates a collection of <see cref="ITargetConfigurationGroup"/>
        /// based on a given target.
        /// </summary>
        /// <param name="target">The target to build configuration groups for.</param>
        /// <param name="controlBuilderFactory">A control builder factory. Used to build configuration items.</param>
        /// <returns>A collection of configuration groups containing configuration items for the given target.</returns>
        public IEnumerable<ITargetConfigurationGroup> CreateConfigurationGroups(ITarget target, IControlBuilderFactory controlBuilderFactory)
        {
            // Filled by the independent checks below; the list is returned even when no check
            // matches, so the result is never null.
            IList<ITargetConfigurationGroup> groups = new List<ITargetConfigurationGroup>();

            // The check box binds to the raw target by the property name UseLaserPointer, and its
            // Checked state is copied from the target once, while the builder is set up.
            if (target is IDirectReflexTarget)
            {
                var drTarget = (IDirectReflexTarget) target;
                var useLaserConfigItem = new TargetConfigurationItem();
                var useLaserConfigBuilder = controlBuilderFactory.CreateControlBuilder<ICheckBoxBuilder>();

                useLaserConfigItem.Text = "Laser";
                useLaserConfigItem.ControlBuilder = useLaserConfigBuilder;
                // DataMember is a plain string naming a public property on DataSource, so renaming
                // that property on the target interface also means updating this string.
                useLaserConfigBuilder.DataMember = "UseLaserPointer";
                useLaserConfigBuilder.DataSource = target;
                useLaserConfigBuilder.Checked = drTarget.UseLaserPointer;

                groups.Add(new TargetConfigurationGroup("DR Target", typeof(IDirectReflexTarget),
                                                       useLaserConfigItem));
            }

            // Unlike the other groups, this one wraps the target and binds all three controls to
            // the wrapper. Setting DRSearchRangeMin or DRSearchRangeMax through the wrapper writes
            // to the target and raises PropertyChanged for both range properties, so anything
            // listening on the wrapper rereads both values after either one changes.
            if (target is IDirectReflexAdvancedTarget)
            {
                var drAdvancedTarget = new BindableDirectReflexAdvancedTarget((IDirectReflexAdvancedTarget) target);

                var weakSignalItem = new TargetConfigurationItem();
                var weakSignalItemBuilder = controlBuilderFactory.CreateControlBuilder<ICheckBoxBuilder>();

                weakSignalItem.Text = "Weak Signal";
                weakSignalItem.ControlBuilder = weakSignalItemBuilder;
                weakSignalItemBuilder.DataMember = "UseWeakSignal";
                weakSignalItemBuilder.DataSource = drAdvancedTarget;
                // The wrapper reads straight through to the target, so this is the target's
                // current weak-signal flag.
                weakSignalItemBuilder.Checked = drAdvancedTarget.UseWeakSignal;

                var minSearchRangeItem = new TargetConfigurationItem();
                var minSearchRangeItemBuilder = controlBuilderFactory.CreateControlBuilder<INumericUpDownBuilder>();

                minSearchRangeItem.Text = "Minimal Range";
                minSearchRangeItem.ControlBuilder = minSearchRangeItemBuilder;
                minSearchRangeItemBuilder.DataMember = "DRSearchRangeMin";
                minSearchRangeItemBuilder.DataSource = drAdvancedTarget;
                // Both range spinners share the target's DRSearchRangeMinLimit to
                // DRSearchRangeMaxLimit bounds, in meters, with a 0.1 step and four decimals. With
                // limits 0.5 and 100 and a current minimum of 2, the spinner starts at 2.0000 and
                // one click goes to 2.1000 or 1.9000.
                minSearchRangeItemBuilder.DecimalPlaces = 4;
                minSearchRangeItemBuilder.Increment = .1;
                minSearchRangeItemBuilder.MaxValue = drAdvancedTarget.DRSearchRangeMaxLimit;
                minSearchRangeItemBuilder.MinValue = drAdvancedTarget.DRSearchRangeMinLimit;
                // Value is a one-time copy of the current minimum; after that the control is tied
                // to the target only through DataMember and DataSource.
                minSearchRangeItemBuilder.Value = drAdvancedTarget.DRSearchRangeMin;

                var maxSearchRangeItem = new TargetConfigurationItem();
                var maxSearchRangeItemBuilder = controlBuilderFactory.CreateControlBuilder<INumericUpDownBuilder>();

                maxSearchRangeItem.Text = "Maximal Range";
                maxSearchRangeItem.ControlBuilder = maxSearchRangeItemBuilder;
                maxSearchRangeItemBuilder.DataMember = "DRSearchRangeMax";
                maxSearchRangeItemBuilder.DataSource = drAdvancedTarget;
                maxSearchRangeItemBuilder.DecimalPlaces = 4;
                maxSearchRangeItemBuilder.Increment = .1;
                // The maximum spinner takes the same fixed limits as the minimum one, not the
                // current minimum, so its range does not shift when the minimum changes.
                maxSearchRangeItemBuilder.MaxValue = drAdvancedTarget.DRSearchRangeMaxLimit;
                maxSearchRangeItemBuilder.MinValue = drAdvancedTarget.DRSearchRangeMinLimit;
                maxSearchRangeItemBuilder.Value = drAdvancedTarget.DRSearchRangeMax;

                groups.Add(new TargetConfigurationGroup("DR Advanced", typeof(IDirectReflexAdvancedTarget),
                                                        weakSignalItem, minSearchRangeItem, maxSearchRangeItem));
            }

            // The laser offset is shown, not edited: the text box is read-only and its text is
            // LaserOffset formatted with CultureInfo.CurrentCulture, so any decimal separator
            // follows the current culture.
            if (target is IDirectReflexHighPowerLaserTarget)
            {
                var drHighPowerTarget = (IDirectReflexHighPowerLaserTarget) target;

                var laserOffsetConfigItem = new TargetConfigurationItem();
                var laserOffsetConfigBuilder = controlBuilderFactory.CreateControlBuilder<ITextBoxBuilder>();

                laserOffsetConfigItem.Text = "Laser Offset";
                laserOffsetConfigItem.ControlBuilder = laserOffsetConfigBuilder;
                laserOffsetConfigBuilder.DataMember = "LaserOffset";
                laserOffsetConfigBuilder.DataSource = target;
                laserOffsetConfigBuilder.ReadOnly = true;
                laserOffsetConfigBuilder.Text = drHighPowerTarget.LaserOffset.ToString(CultureInfo.CurrentCulture);

                groups.Add(new TargetConfigurationGroup("DR High Power", typeof(IDirectReflexHighPowerLaserTarget),
                                                        laserOffsetConfigItem));
            }

            // Cast<object>().ToList() turns the typed sequence of supported IDs into a list of
            // objects for the combo box, taken once when the group is built. Later changes to the
            // supported IDs do not reach this list.
            if (target is IPrismIdTarget)
            {
                var prismIdTarget = (IPrismIdTarget) target;
                var selectedTargetIdConfigItem = new TargetConfigurationItem();
                var selectedTargetIdConfigBuilder = controlBuilderFactory.CreateControlBuilder<IComboBoxBuilder>();

                selectedTargetIdConfigItem.Text = "Target ID";
                selectedTargetIdConfigItem.ControlBuilder = selectedTargetIdConfigBuilder;
                selectedTargetIdConfigBuilder.DataMember = "TargetId";
                selectedTargetIdConfigBuilder.DataSource = target;
                selectedTargetIdConfigBuilder.Items = prismIdTarget.ListSupportedTargetIds().Cast<object>().ToList();
                selectedTargetIdConfigBuilder.SelectedItem = prismIdTarget.TargetId;

                groups.Add(new TargetConfigurationGroup("Prism ID", typeof(IPrismIdTarget),
                                                       selectedTargetIdConfigItem));
            }

            // The working-mode combo lists the supported modes, shows each by its Name property
            // and binds the selection to WorkingMode on the target.
            if (target is IPrismAdvancedTarget)
            {
                var prismAdvancedTarget = (IPrismAdvancedTarget) target;

                var selectedWorkingModeConfigItem = new TargetConfigurationItem();
                var selectedWorkingModeConfigBuilder = controlBuilderFactory.CreateControlBuilder<IComboBoxBuilder>();

                selectedWorkingModeConfigItem.Text = "Working Mode";
                selectedWorkingModeConfigItem.ControlBuilder = selectedWorkingModeConfigBuilder;
                selectedWorkingModeConfigBuilder.DataMember = "WorkingMode";
                selectedWorkingModeConfigBuilder.DataSource = target;
                selectedWorkingModeConfigBuilder.Items = prismAdvancedTarget.ListSupportedWorkingModes().Cast<object>().ToList();
                selectedWorkingModeConfigBuilder.DisplayMember = "Name";
                selectedWorkingModeConfigBuilder.SelectedItem = prismAdvancedTarget.WorkingMode;

                // State has no DataSource or DataMember, so nothing here binds it: the text is
                // State.ToString() at the moment the group is built.
                var prismStateConfigItem = new TargetConfigurationItem();
                var prismStateConfigBuilder = controlBuilderFactory.CreateControlBuilder<ITextBoxBuilder>();

                prismStateConfigItem.Text = "State";
                prismStateConfigItem.ControlBuilder = prismStateConfigBuilder;
                prismStateConfigBuilder.ReadOnly = true;
                prismStateConfigBuilder.Text = prismAdvancedTarget.State.ToString();

                groups.Add(new TargetConfigurationGroup("Prism Advanced", typeof(IPrismAdvancedTarget),
                                                        selectedWorkingModeConfigItem, prismStateConfigItem));
            }

            // Target 360 and Multitrack build the same Mode combo bound to CheckIdMode. They
            // differ only in the interface cast, the group name and the recorded target type. A
            // target implementing both interfaces gets two Mode combos bound to the same property.
            if (target is IBrimeto360Target)
            {
                var brimeto360Target = (IBrimeto360Target) target;

                var selectedCheckIdModeConfigItem = new TargetConfigurationItem();
                var selectedCheckIdModeConfigBuilder = controlBuilderFactory.CreateControlBuilder<IComboBoxBuilder>();

                selectedCheckIdModeConfigItem.Text = "Mode";
                selectedCheckIdModeConfigItem.ControlBuilder = selectedCheckIdModeConfigBuilder;
                selectedCheckIdModeConfigBuilder.DataMember = "CheckIdMode";
                selectedCheckIdModeConfigBuilder.DataSource = target;
                selectedCheckIdModeConfigBuilder.Items = brimeto360Target.ListSupportedCheckIdModes().Cast<object>().ToList();
                selectedCheckIdModeConfigBuilder.SelectedItem = brimeto360Target.CheckIdMode;
                selectedCheckIdModeConfigBuilder.DisplayMember = "Name";

                groups.Add(new TargetConfigurationGroup("Target 360", typeof(IBrimeto360Target),
                                                        selectedCheckIdModeConfigItem));
            }

            // Same shape as the Target 360 group; a change to one of the two usually belongs in
            // both.
            if (target is IBrimetoMultiTrackTarget)
            {
                var multiTrackTarget = (IBrimetoMultiTrackTarget) target;

                var selectedCheckIdModeConfigItem = new TargetConfigurationItem();
                var selectedCheckIdModeConfigBuilder = controlBuilderFactory.CreateControlBuilder<IComboBoxBuilder>();

                selectedCheckIdModeConfigItem.Text = "Mode";
                selectedCheckIdModeConfigItem.ControlBuilder = selectedCheckIdModeConfigBuilder;
                selectedCheckIdModeConfigBuilder.DataMember = "CheckIdMode";
                selectedCheckIdModeConfigBuilder.DataSource = target;
                selectedCheckIdModeConfigBuilder.Items = multiTrackTarget.ListSupportedCheckIdModes().Cast<object>().ToList();
                selectedCheckIdModeConfigBuilder.SelectedItem = multiTrackTarget.CheckIdMode;
                selectedCheckIdModeConfigBuilder.DisplayMember = "Name";

                groups.Add(new TargetConfigurationGroup("Multitrack", typeof(IBrimetoMultiTrackTarget),
                                                        selectedCheckIdModeConfigItem));
            }

            // The size spinner's range is fixed here at 0 to 100, not read from the target, with a
            // 0.001 step and four decimals. A size of 0.0625 shows as 0.0625, and one click up
            // gives 0.0635.
            if (target is IPrismWithSizeTarget)
            {
                var prismTarget = (IPrismWithSizeTarget)target;
                var prismSizeItem = new TargetConfigurationItem();
                var prismSizeItemBuilder = controlBuilderFactory.CreateControlBuilder<INumericUpDownBuilder>();

                prismSizeItem.Text = "Target Size:";
                prismSizeItem.ControlBuilder = prismSizeItemBuilder;
                prismSizeItemBuilder.DataMember = "TargetSize";
                // The cast reference is the same object as target, so this binds to the raw target
                // like most groups.
                prismSizeItemBuilder.DataSource = prismTarget;
                prismSizeItemBuilder.DecimalPlaces = 4;
                prismSizeItemBuilder.Increment = .001;
                prismSizeItemBuilder.MaxValue = 100;
                prismSizeItemBuilder.MinValue = 0;
                prismSizeItemBuilder.Value = prismTarget.TargetSize;

                groups.Add(new TargetConfigurationGroup("Prism Size", typeof(IPrismWithSizeTarget),
                                                        prismSizeItem));
            }

            // Groups come back in check order: DR, DR Advanced, DR High Power, Prism ID, Prism
            // Advanced, Target 360, Multitrack, Prism Size.
            return groups;
        }
    }
}
