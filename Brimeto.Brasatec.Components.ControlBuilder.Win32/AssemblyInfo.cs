using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Information about this assembly is defined by the following attributes.
// Change them to the values specific to your project.

[assembly: AssemblyTitle( "Brimeto.Brasatec.Components.ControlBuilder.Win32.dll" )]
[assembly: AssemblyDescription( "" )]
[assembly: AssemblyConfiguration( "" )]
[assembly: AssemblyCompany( CommonAssemblyInfo.Company )]
[assembly: AssemblyProduct( CommonAssemblyInfo.Product )]
[assembly: AssemblyCopyright( CommonAssemblyInfo.Copyright )]
[assembly: AssemblyTrademark( "" )]
[assembly: AssemblyCulture( "" )]

// The assembly version has the format "{Major}.{Minor}.{Build}.{Revision}".
[assembly: AssemblyVersion( CommonAssemblyInfo.Version )]
[assembly: AssemblyFileVersion( CommonAssemblyInfo.FileVersion )]

// Setting ComVisible to false makes the types in this assembly not visible
// to COM components.  If you need to access a type in this assembly from
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible( false )]
