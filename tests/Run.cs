using System;
using System.IO;
using System.Reflection;

// Starts a program through its own entry point, as its user's command line would.
static class Run
{
    public static int Main(string assembly, params string[] args)
    {
        var entry = Assembly.Load(assembly).EntryPoint;
        var result = entry.Invoke(null, entry.GetParameters().Length == 0 ? null : new object[] { args });
        return result is int ? (int)result : 0;
    }

    public static string TempDir()
    {
        var dir = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}
