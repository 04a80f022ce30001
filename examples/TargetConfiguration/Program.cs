/*
 * Main registers only the simulator's assembly, takes the first driver listed, connects its sensor
 * over USB and gets its targets interface; CreateForm then lays out one box for each configuration
 * group of each requested target type.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brimeto.Brasatec.Components.ControlBuilder.Win32;
using Brimeto.Brasatec.Components.TargetConfiguration;
using Brimeto.Brasatec.Connection;
using Brimeto.Brasatec.DriverManagement;
using Brimeto.Brasatec.Interfaces.TotalStation.Targets;
using Brimeto.Brasatec.Simulator;

// A window that edits targets of the simulated instrument through their configuration groups.
class Program
{
    [STAThread]
    static void Main()
    {
        var manager = new DriverManager(new IsvDetails("Target configuration example", "EXAMPLE"));
        manager.RegisterDriverAssembly(typeof(SimulatedDriver).Assembly);
        // First throws if no driver is listed.
        var sensor = manager.CreateDriver(manager.ListAvailableDrivers().First()).CreateSensor();
        sensor.Connect(new ConnectionSettings(ConnectionType.USB));
        var targets = sensor.GetInterface<IBrasatecTargets>();

        Application.EnableVisualStyles();
        Application.Run(CreateForm(targets, TargetType.HighPrecisionTarget, TargetType.BrimetoPrism, TargetType.BrimetoPrism360));
    }

    public static Form CreateForm(IBrasatecTargets targets, params TargetType[] types)
    {
        var form = new Form { Text = "Target configuration", Size = new Size(760, 520) };
        var page = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
        form.Controls.Add(page);
        foreach (var type in types)
        {
            var target = targets.CreateTarget(type);
            foreach (var group in new TargetConfigurationFactory().CreateConfigurationGroups(target, new Win32ControlBuilderFactory()))
            {
                var box = new GroupBox { Text = type + ": " + group.Name, Width = 340 };
                // Rows are laid out by hand, 30 pixels apart starting below the caption: with
                // three items they sit at 22, 52 and 82, top ends at 112, and the box is 120 high.
                var top = 22;
                foreach (var item in group.Items)
                {
                    box.Controls.Add(new Label { Text = item.Text, Left = 10, Top = top + 3, Width = 110 });
                    // The builder hands back an object, cast to a WinForms control because a Win32
                    // builder factory made it; only its position and width are set, its own height
                    // is kept.
                    var control = (Control)item.ControlBuilder.BuildControl();
                    control.SetBounds(125, top, 200, control.Height);
                    box.Controls.Add(control);
                    top += 30;
                }
                box.Height = top + 8;
                page.Controls.Add(box);
            }
        }
        return form;
    }
}
