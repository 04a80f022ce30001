// Stand-in for the programs the installer runs outside itself, which this machine lacks: the Microsoft
// redistributable installers (vcredist_*.exe), regasm.exe and the SDK runtime's redist\TPSDKRedist.Win32.exe.
// Copied under those names, it records how it was called in <its own path>.log and exits 0.
using System;
using System.IO;
using System.Reflection;

static class Redist
{
    static int Main(string[] args)
    {
        string self = Assembly.GetEntryAssembly().Location;
        string call = Path.GetFileName(self) + " " + string.Join(" ", args);
        File.AppendAllText(self + ".log", call + Environment.NewLine);
        Console.WriteLine("Done: " + call);
        return 0;
    }
}
