// Stand-in for the SDK's licence manager, which licenses the SDK against its maker's licence
// server. The server is not rebuilt: this stand-in always refuses, whatever it is given.
using System;

namespace Brimeto.Csi.Licensing
{
    public static class LicenseManager
    {
        const string Refusal = "The licence server refused the request: no licence is available for {0}";

        /// <summary>Licenses this machine online in one step.</summary>
        public static void LicenseOnline()
        {
            throw new UnauthorizedAccessException(string.Format(Refusal, GetSerialNumber()));
        }

        /// <summary>This machine's serial number, the key a licence is fetched for.</summary>
        public static string GetSerialNumber()
        {
            return "SN-" + ((uint)Environment.MachineName.ToUpperInvariant().GetHashCode()).ToString("X8");
        }

        /// <summary>Fetches the licence file content for a serial number from the licence server.</summary>
        public static string FetchLicenseOnline(string serialNumber)
        {
            throw new UnauthorizedAccessException(string.Format(Refusal, serialNumber));
        }

        /// <summary>Imports a licence file fetched earlier.</summary>
        public static void ImportLicense(string fileName, bool overwrite)
        {
            throw new UnauthorizedAccessException("The licence in " + fileName + " was not issued by the licence server");
        }
    }
}
