/*
 * Tests for the Win32 control builder factory. Builders are requested by interface type and
 * configured with a data source and member. The WinForms controls they build show the bound values
 * and write edits back to the source once the form validates its children. An interface the
 * factory doesn't know is refused.
 */
using System;
using System.Windows.Forms;
using Brimeto.Brasatec.Components.ControlBuilder;
using Brimeto.Brasatec.Components.ControlBuilder.Builders;
using Brimeto.Brasatec.Components.ControlBuilder.Win32;
using Xunit;

public class ControlBuilderTests
{
    public class Source
    {
        public bool Flag { get; set; }
        public string Name { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// Typed object, so the combo box's selected item itself, the string "a", is what gets
        /// written back.
        /// </summary>
        public object Choice { get; set; }
    }

    [Fact]
    public void FactoryBuildsBoundControls()
    {
        var factory = new Win32ControlBuilderFactory();
        var source = new Source { Flag = true, Name = "n", Amount = 2.5, Choice = "b" };

        var check = factory.CreateControlBuilder<ICheckBoxBuilder>();
        check.DataSource = source; check.DataMember = "Flag"; check.ReadOnly = true;
        var text = factory.CreateControlBuilder<ITextBoxBuilder>();
        text.DataSource = source; text.DataMember = "Name";
        var number = factory.CreateControlBuilder<INumericUpDownBuilder>();
        number.DataSource = source; number.DataMember = "Amount";
        number.MinValue = 0; number.MaxValue = 10; number.DecimalPlaces = 2; number.Increment = .5;
        var combo = factory.CreateControlBuilder<IComboBoxBuilder>();
        combo.Items = new object[] { "a", "b" }; combo.SelectedItem = "b"; combo.DataSource = source; combo.DataMember = "Choice";

        // WinForms bindings need a binding context, which the form supplies, so the controls are
        // added to a shown form before their values are read.
        using (var form = new Form())
        {
            var box = (CheckBox)check.BuildControl();
            var textBox = (TextBox)text.BuildControl();
            var upDown = (NumericUpDown)number.BuildControl();
            var comboBox = (ComboBox)combo.BuildControl();
            form.Controls.AddRange(new Control[] { box, textBox, upDown, comboBox });
            form.Show();

            Assert.True(box.Checked);
            // ReadOnly on the check box builder turns up as a disabled control.
            Assert.False(box.Enabled);
            Assert.Equal("n", textBox.Text);
            // The double 2.5 appears as the decimal 2.5m, and DecimalPlaces passes straight
            // through.
            Assert.Equal(2.5m, upDown.Value);
            Assert.Equal(2, upDown.DecimalPlaces);

            upDown.Value = 7;
            comboBox.SelectedIndex = 0;
            textBox.Text = "m";
            // Edits reach the source only at validation: ValidateChildren pushes all three back,
            // including the NumericUpDown's decimal 7 into the double Amount.
            form.ValidateChildren();
            Assert.Equal(7, source.Amount);
            Assert.Equal("a", source.Choice);
            Assert.Equal("m", source.Name);
        }
    }

    public interface IUnknownBuilder : IControlBuilder { }

    [Fact]
    public void UnsupportedBuilderTypeIsRefused()
    {
        // An interface with no builder behind it makes the factory throw ArgumentException.
        var e = Assert.Throws<ArgumentException>(() => new Win32ControlBuilderFactory().CreateControlBuilder<IUnknownBuilder>());
        Assert.Contains("is not supported", e.Message);
    }
}
