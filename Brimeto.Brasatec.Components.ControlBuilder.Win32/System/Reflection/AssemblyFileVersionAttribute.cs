/*
 * Declares an assembly-level attribute that holds a file version string; a null string is
 * rejected, and each assembly may carry it only once.
 */
using System;

namespace System.Reflection
{
    [AttributeUsage( AttributeTargets.Assembly, AllowMultiple = false )]
    internal class AssemblyFileVersionAttribute : Attribute
    {
        public AssemblyFileVersionAttribute( String version )
        {
            if ( version == null ) throw new ArgumentNullException( "version" );
            Version = version;
        }

        public String Version { get; private set; }
    }
}
