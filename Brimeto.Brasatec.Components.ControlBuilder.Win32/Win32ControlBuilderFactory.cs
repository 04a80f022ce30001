/*
 * Maps a requested builder interface to a new Windows Forms builder instance. Callers ask by
 * interface type and set properties on the result before calling BuildControl. Each call returns a
 * fresh builder.
 */
using System;
using Brimeto.Brasatec.Components.ControlBuilder.Builders;
using Brimeto.Brasatec.Components.ControlBuilder.Win32.Builders;

namespace Brimeto.Brasatec.Components.ControlBuilder.Win32
{
    public class Win32ControlBuilderFactory
        : IControlBuilderFactory
    {
        public TControlBuilder CreateControlBuilder<TControlBuilder>()
            where TControlBuilder : IControlBuilder
        {
            IControlBuilder cb = null;

            // Matching is exact type equality, so a derived interface or a concrete builder type
            // does not match any branch and falls through to the exception.
            if ( typeof ( TControlBuilder ) == typeof ( ICheckBoxBuilder ) )
            {
                cb = new Win32CheckBoxBuilder();
            }
            else if ( typeof ( TControlBuilder ) == typeof ( ITextBoxBuilder ) )
            {
                cb = new Win32TextBoxBuilder();
            }
            else if ( typeof ( TControlBuilder ) == typeof ( INumericUpDownBuilder ) )
            {
                cb = new Win32NumericUpDownBuilder();
            }
            else if ( typeof ( TControlBuilder ) == typeof ( IComboBoxBuilder ) )
            {
                cb = new Win32ComboBoxBuilder();
            }
            // An unsupported type parameter leaves cb null, which raises an ArgumentException
            // naming that type.
            if(null == cb)
            {
                throw new ArgumentException(
                    String.Format( "Type parameter '{0}' is not supported",
                                   typeof(TControlBuilder) ) );
            }
            // The cast succeeds because each branch creates a class that implements the exact
            // interface that was requested.
            return (TControlBuilder) cb;
        }
    }
}
