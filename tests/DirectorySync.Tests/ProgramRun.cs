using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using DirectoryClientLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DirectorySync.Tests
{
    /// <summary>
    /// Runs the console program as a user does and returns what it added to the trace log.
    /// </summary>
    internal static class ProgramRun
    {
        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        public static Process Start(string exe, string args)
        {
            var info = new ProcessStartInfo("mono", Path.Combine(Dir, exe) + " " + args)
            {
                UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Dir
            };
            // MONO_IOMAP=all lets Mono match file paths regardless of case and slash direction.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        public static (int ExitCode, string Output, string Trace) Run(string args)
        {
            DateTime t = DateTime.Now;
            // The trace name is built from the local date taken before the run starts.
            string trace = Path.Combine(Dir, "Trace", Util.GetEventSourceName() + t.ToString("yyyyMMdd") + ".txt");
            // Its length before the run is the offset where this run's text begins; a missing file
            // counts as 0.
            long before = File.Exists(trace) ? new FileInfo(trace).Length : 0;
            using (Process p = Start("DirectorySyncClientConsole.exe", args))
            {
                // Standard output is read to the end before waiting, so a full pipe cannot block
                // the child while the test waits for it.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                string added = File.Exists(trace) ? File.ReadAllText(trace).Substring((int)before) : string.Empty;
                return (p.ExitCode, output, added.TrimEnd());
            }
        }

        public static string WriteFile(string name, string text)
        {
            string path = Path.Combine(Dir, name);
            File.WriteAllText(path, text);
            return path;
        }
    }

    /// <summary>
    /// The authentication server stand-in, started once for the tests that sync, with the partner
    /// login partner / secret. Output holds what it printed.
    /// </summary>
    public sealed class AuthServer : IDisposable
    {
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();

        public AuthServer()
        {
            process = ProgramRun.Start("AuthServerStub.exe", "partner secret");
            var ready = new ManualResetEventSlim();
            // The handler runs on another thread, so writes to output are locked; the first line,
            // the stub's ready message, releases the wait.
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); ready.Set(); };
            process.BeginOutputReadLine();
            Assert.True(ready.Wait(30000), "the auth server stand-in did not start");
        }

        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        public void Dispose()
        {
            // The stub serves in an endless loop, so it is killed rather than asked to stop.
            process.Kill();
            process.Dispose();
        }
    }
}
