/*
 * Checks how configuration groups are built for targets from the simulated driver, and how the
 * controls those groups build read and write the targets. Targets connects a simulated sensor over
 * USB and returns its target interface. Groups asks the configuration factory for one target's
 * groups, using Windows Forms control builders. The binding test builds controls from those
 * groups, changes them on a shown form and relies on ValidateChildren to carry the values back
 * into the target objects.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Brimeto.Brasatec.Components.ControlBuilder.Win32;
using Brimeto.Brasatec.Components.TargetConfiguration;
using Brimeto.Brasatec.Connection;
using Brimeto.Brasatec.DriverManagement;
using Brimeto.Brasatec.Interfaces.TotalStation.Targets;
using Brimeto.Brasatec.Simulator;
using Xunit;

public class TargetConfigurationTests
{
    static IBrasatecTargets Targets()
    {
        var manager = new DriverManager(new IsvDetails("tests", "TESTS"));
        manager.RegisterDriverAssembly(typeof(SimulatedDriver).Assembly);
        // Only the simulated driver assembly is registered, so Single finds exactly one driver.
        var sensor = manager.CreateDriver(manager.ListAvailableDrivers().Single()).CreateSensor();
        sensor.Connect(new ConnectionSettings(ConnectionType.USB));
        return sensor.GetInterface<IBrasatecTargets>();
    }

    static ITargetConfigurationGroup[] Groups(ITarget target)
    {
        return new TargetConfigurationFactory().CreateConfigurationGroups(target, new Win32ControlBuilderFactory()).ToArray();
    }

    [Fact]
    public void GroupsComeInCheckOrderWithTheirItems()
    {
        var targets = Targets();
        var dr = Groups(targets.CreateTarget(TargetType.HighPrecisionTarget));
        Assert.Equal(new[] { "DR Target", "DR Advanced", "DR High Power" }, dr.Select(g => g.Name));
        // Item order within a group is fixed. The binding test below relies on index 0 being the
        // weak-signal check box and on indexes 1 and 2 being the minimum and maximum ranges.
        Assert.Equal(new[] { "Weak Signal", "Minimal Range", "Maximal Range" }, dr[1].Items.Select(i => i.Text));
        Assert.Equal(typeof(IDirectReflexAdvancedTarget), dr[1].TargetType);
        var prism = Groups(targets.CreateTarget(TargetType.BrimetoPrism));
        Assert.Equal(new[] { "Prism ID", "Prism Advanced", "Prism Size" }, prism.Select(g => g.Name));
        Assert.Equal(new[] { "Working Mode", "State" }, prism[1].Items.Select(i => i.Text));
        Assert.Equal(new[] { "Prism ID", "Prism Advanced", "Multitrack" }, Groups(targets.CreateTarget(TargetType.BrimetoMultiTrackPrism)).Select(g => g.Name));
    }

    /// <summary>
    /// Implements only ITarget, which is none of the interfaces the factory builds groups for.
    /// </summary>
    class PlainTarget : ITarget
    {
        public TargetType TargetType { get { return TargetType.ActiveTrack360; } }
    }

    [Fact]
    public void ATargetWithNoKnownInterfaceHasNoGroups()
    {
        Assert.Empty(Groups(new PlainTarget()));
    }

    [Fact]
    public void BoundControlsWriteTheTarget()
    {
        var targets = Targets();
        var dr = (IDirectReflexAdvancedTarget)targets.CreateTarget(TargetType.HighPrecisionTarget);
        var prism = (IPrismWithSizeTarget)targets.CreateTarget(TargetType.BrimetoPrism);
        var advanced = (IPrismAdvancedTarget)prism;
        // This is set before the controls are built, so the combo box must start on LongRange
        // rather than on a default.
        advanced.WorkingMode = WorkingMode.LongRange;
        var t360 = (IBrimeto360Target)targets.CreateTarget(TargetType.BrimetoPrism360);
        t360.CheckIdMode = CheckIdMode.OnLock;
        var drItems = Groups(dr)[1].Items.ToArray();
        // The minimum-range builder's data source raises PropertyChanged, and its notifications
        // are recorded to check their order.
        var bindable = (INotifyPropertyChanged)((Brimeto.Brasatec.Components.ControlBuilder.ISimpleBindingBuilder)drItems[1].ControlBuilder).DataSource;
        var announced = new System.Collections.Generic.List<string>();
        bindable.PropertyChanged += (s, e) => announced.Add(e.PropertyName);

        using (var form = new Form())
        {
            var min = (NumericUpDown)drItems[1].ControlBuilder.BuildControl();
            var max = (NumericUpDown)drItems[2].ControlBuilder.BuildControl();
            var weak = (CheckBox)drItems[0].ControlBuilder.BuildControl();
            var prismGroups = Groups(prism);
            var size = (NumericUpDown)prismGroups[2].Items.Single().ControlBuilder.BuildControl();
            var mode = (ComboBox)prismGroups[1].Items.First().ControlBuilder.BuildControl();
            var check = (ComboBox)Groups(t360).Last().Items.Single().ControlBuilder.BuildControl();
            form.Controls.AddRange(new Control[] { min, max, weak, size, mode, check });
            form.Show();
            Assert.Equal(2000m, max.Maximum);
            Assert.Equal(0.0625m, size.Value);
            Assert.Equal(WorkingMode.LongRange, mode.SelectedItem);
            Assert.Equal(CheckIdMode.OnLock, check.SelectedItem);
            // Validation with nothing changed writes the controls' current values back, and the
            // preset working mode and check-id mode must survive it.
            form.ValidateChildren();
            Assert.Equal(WorkingMode.LongRange, advanced.WorkingMode);
            Assert.Equal(CheckIdMode.OnLock, t360.CheckIdMode);

            min.Value = 12.5m;
            weak.Checked = true;
            size.Value = 0.1m;
            mode.SelectedItem = WorkingMode.Fast;
            // After this validation each changed value must be on its target: minimum 12.5, weak
            // signal on, size 0.1 and mode Fast.
            form.ValidateChildren();

            Assert.Equal(12.5, dr.DRSearchRangeMin);
            Assert.True(dr.UseWeakSignal);
            Assert.Equal(0.1, prism.TargetSize);
            Assert.Equal(WorkingMode.Fast, advanced.WorkingMode);
            // The first two notifications are the minimum range and then the maximum range, and
            // the weak-signal change is the last one.
            Assert.Equal(new[] { "DRSearchRangeMin", "DRSearchRangeMax" }, announced.Take(2));
            Assert.Equal("UseWeakSignal", announced.Last());
        }
    }
}
