/*
 * Prints two licences, the second taken by Clone() from the first and switched to another
 * protection system, then a not-found error built for the second.
 */
using System;
using WupiEngine;

// Describes two licences and reports a failure to find one of them.
class Program
{
    static void Main()
    {
        var codeMeter = new License(LicenseType.CodeMeter, 100123, 2000, 26, 0x06100001);
        var wibuKey = codeMeter.Clone();
        wibuKey.UsedCopyProtectionSystem = LicenseType.WibuKey;
        foreach (var license in new[] { codeMeter, wibuKey })
        {
            // Trim strips leading and trailing white space from the licence's text before it is
            // printed.
            Console.WriteLine("{0}: {1} (driver {2} or later)", license.CpsName, license.ToString().Trim(), license.MinDriverVersion);
        }

        var error = new WupiException(new[] { wibuKey }, new[] { Errors.LicenseNotFound }, new[] { "License could not be found" });
        Console.WriteLine("Error {0}: {1}{2}", error.ErrorCodes[0], error.Message, error.Lics[0]);
    }
}
