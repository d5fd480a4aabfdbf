using System;
using System.Reflection;

/// <summary>
/// The folder the code under test reads and writes, as AppDomain.BaseDirectory. Under Mono, xunit
/// runs the tests in an AppDomain whose BaseDirectory lacks the trailing separator that a started
/// program's has, and the code joins file names straight onto it; the separator is put back here.
/// </summary>
static class ProgramBase
{
    public static readonly string Directory = Restore();

    static string Restore()
    {
        string directory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain)
            .GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(AppDomain.CurrentDomain);
        setup.ApplicationBase = directory;
        return directory;
    }
}
