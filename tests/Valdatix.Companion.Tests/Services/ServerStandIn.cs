using DRATELIO.Common.Logging;
using DRATELIO.Common.Logging.Interface;
using Valdatix.Companion.Utilities;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Valdatix.Companion.Tests.Services;

/// <summary>
/// Runs stubs/servers/server.py on 127.0.0.1 with a free port for one test.
/// </summary>
public sealed class ServerStandIn : IDisposable
{
    private readonly Process m_process;

    /// <summary>
    /// CallerFilePath fills sourceFile with this file's path at compile time, so the script is
    /// found relative to the test sources rather than the working directory.
    /// </summary>
    public ServerStandIn(string apiKey, string analyticsLog, string installer = null, string installerVersion = "0.0.0.0",
        [CallerFilePath] string sourceFile = "")
    {
        var script = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(sourceFile)!, "../../../stubs/servers/server.py"));
        var info = new ProcessStartInfo("python3") { RedirectStandardOutput = true, RedirectStandardError = true };
        // Every option is added as its own argument, so values with spaces need no quoting.
        foreach (var argument in new[] { script, "--port", "0", "--api-key", apiKey, "--analytics-log", analyticsLog,
                     "--installer-version", installerVersion })
            info.ArgumentList.Add(argument);
        if (installer != null)
        {
            info.ArgumentList.Add("--installer");
            info.ArgumentList.Add(installer);
        }

        m_process = Process.Start(info)!;
        // Standard error is read asynchronously and discarded, so the child can't block on a full
        // error pipe.
        m_process.ErrorDataReceived += (_, _) => { };
        m_process.BeginErrorReadLine();
        // First line: "listening on http://127.0.0.1:PORT/"
        Address = new Uri(m_process.StandardOutput.ReadLine()!.Split(' ').Last());
    }

    public Uri Address { get; }

    public void Dispose()
    {
        // Kill followed by WaitForExit ensures the process has ended before its handle is
        // released.
        m_process.Kill();
        m_process.WaitForExit();
        m_process.Dispose();
    }
}

/// <summary>
/// The data store is one per process (the first file wins); tests that write the same settings share the device collection.
/// </summary>
public static class Store
{
    /// <summary>
    /// A single fixed path under the temp directory is shared by every test in the process, as the
    /// summary above notes.
    /// </summary>
    public static readonly DataStoreConfiguration Configuration =
        new(Path.Combine(Path.GetTempPath(), "valdatix-services-tests", "store.dat"));

    public static readonly ILogger Logger = new FileLogger(Path.Combine(Path.GetTempPath(), "valdatix-services-tests", "log.txt"));

    /// <summary>
    /// Each call creates and returns a new folder named by a GUID, so tests don't see each other's
    /// files.
    /// </summary>
    public static string NewFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "valdatix-services-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }
}
