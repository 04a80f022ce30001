/*
 * Wraps the licensing library: one online call, or steps that fetch license text by serial number,
 * save it to a file and import it.
 */
using System.IO;
using Brimeto.Csi.Licensing;

namespace Calvenor
{
    public static class Licensing
    {
        public static void LicenseOnline()
        {
            LicenseManager.LicenseOnline();
        }
        public static void StepByStepLicensing(string tempFileName)
        {
            string serial_number = LicenseManager.GetSerialNumber();
            string license_content = LicenseManager.FetchLicenseOnline(serial_number);
            using (StreamWriter sw = File.CreateText(tempFileName))
            {
                sw.Write(license_content);
                sw.Close();
            }
            // Runs after the writer is closed, so the file holds the full text.
            LicenseManager.ImportLicense(tempFileName, true);
        }
    }
}
