/*
 * Builds a Windows Forms numeric spinner from double-valued settings converted to decimal, and can
 * bind its Value to a member of a data source.
 */
using System;
using Brimeto.Brasatec.Components.ControlBuilder.Builders;
using WF = System.Windows.Forms;

namespace Brimeto.Brasatec.Components.ControlBuilder.Win32.Builders
{
    internal class Win32NumericUpDownBuilder : INumericUpDownBuilder
    {
        public bool ReadOnly { get; set; }
        public double Value { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public int DecimalPlaces { get; set; }
        public double Increment { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }

        public object BuildControl()
        {
            // The initializer assigns in order, so Minimum and Maximum are set before Value; the
            // default range is 0 to 100, and Value -5 with MinValue -10 works only because Minimum
            // is already -10. A Value outside the range throws ArgumentOutOfRangeException. NaN,
            // infinity or a magnitude beyond decimal throws OverflowException on the cast.
            var numericUpDown = new WF.NumericUpDown()
                                {
                                    Minimum = (decimal) MinValue,
                                    Maximum = (decimal) MaxValue,
                                    Value = (decimal) Value,
                                    DecimalPlaces = DecimalPlaces,
                                    Increment = (decimal) Increment,
                                    Enabled = !ReadOnly
                                };
            // Binding is added only when both a source and a non-empty member name are set.
            if ( null != DataSource && !String.IsNullOrEmpty( DataMember ) )
            {
                numericUpDown.DataBindings.Add( "Value", DataSource, DataMember );
            }
            return numericUpDown;
        }
    }
}
