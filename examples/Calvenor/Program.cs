/*
 * Only the licensing step is guarded: a failure to load the driver, connect or measure ends the
 * program with an unhandled exception, while a refused license is printed.
 */
using System;
using Calvenor;

// Connects to an instrument through its driver, measures once, then tries to license the SDK online.
class Program
{
    static void Main(string[] args)
    {
        string driverPath = args.Length > 0 ? args[0] : "stubs/SimulatedDriver/bin/Debug/SimulatedDriver.dll";
        string driverName = args.Length > 1 ? args[1] : "Simulated Total Station";

        BrimetoDevice device = BrimetoDevice.CreateDevice(driverPath, driverName);
        device.ConnectUSB();
        double ha, va;
        // The slope distance is nullable, and when the measurement gives none the output shows it
        // blank.
        double? sd;
        device.Measure("Standard", out ha, out va, out sd);
        Console.WriteLine("Device {0}: horizontal {1:F5} rad, vertical {2:F5} rad, slope distance {3} m", device.ID, ha, va, sd);

        try
        {
            Licensing.LicenseOnline();
            Console.WriteLine("Licensed");
        }
        catch (Exception e)
        {
            Console.WriteLine("Licensing refused: " + e.Message);
        }
    }
}
