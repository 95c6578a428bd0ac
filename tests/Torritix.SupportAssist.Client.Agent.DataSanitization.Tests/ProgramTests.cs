/*
 * Runs the built sub-agent as a child process and talks to it over redirected standard streams.
 * Start launches it, WaitForLine reads output up to a marker line, and Stop sends the dispose
 * event name and collects the remaining output until exit. Event names go to standard input one
 * per line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Torritix.SupportAssist.Client.Agent.DataSanitization.Tests
{
    /// <summary>
    /// Runs the built program as its own process. The tests sit in one class, as they share the instance lock.
    /// </summary>
    public class ProgramTests
    {
        private const string StartedLine = "The data sanitization sub-agent started successfully";

        /// <summary>
        /// Bounds every wait, so a hung child fails the test instead of blocking it.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        [Fact]
        public void Main_RunsUntilDisposeEvent_IgnoringUnknownEvents()
        {
            Process agent = Start();
            try
            {
                WaitForLine(agent, StartedLine);
                agent.StandardInput.WriteLine("UnknownEvent");
                // The child is still running a second after the unknown event name, so that name
                // was ignored.
                Assert.False(agent.WaitForExit(1000));

                string output = Stop(agent);
                Assert.Equal(0, agent.ExitCode);
                // The exit message must be the last non-empty output line.
                Assert.EndsWith("The data sanitization agent has been exited successfully", output.TrimEnd().Split('\n').Last());
            }
            finally
            {
                // Kills the child even when an assertion fails, so no process outlives the test.
                agent.Kill();
            }
        }

        [Fact]
        public void Main_RefusesSecondInstance_UntilFirstIsStopped()
        {
            Process first = Start(), second = null, third = null;
            try
            {
                WaitForLine(first, StartedLine);
                second = Start();
                // The second instance must exit on its own while the first is running.
                Assert.True(second.WaitForExit(Timeout));
                Assert.Contains("Another instance is already running.", second.StandardOutput.ReadToEnd());

                Stop(first);
                // A third start succeeds only if the first instance's exit freed the lock.
                third = Start();
                WaitForLine(third, StartedLine);
            }
            finally
            {
                // Processes that were not yet started when an assertion failed are still null.
                foreach (Process process in new[] { first, second, third })
                    process?.Kill();
            }
        }

        private static Process Start()
        {
            string program = Path.Combine(AppContext.BaseDirectory, "Torritix.SupportAssist.Client.Agent.DataSanitization.dll");
            return Process.Start(new ProcessStartInfo("dotnet", program) { RedirectStandardInput = true, RedirectStandardOutput = true });
        }

        private static void WaitForLine(Process process, string text)
        {
            Task<string> reading = Task.Run(() =>
            {
                string line;
                // Skips lines up to the marker; null means the output ended without it.
                while ((line = process.StandardOutput.ReadLine()) is not null && !line.Contains(text)) { }
                return line;
            });
            Assert.True(reading.Wait(Timeout) && reading.Result is not null, $"No line with '{text}' was written.");
        }

        /// <summary>
        /// Sends the host's dispose event and returns what the program writes until it exits.
        /// </summary>
        private static string Stop(Process process)
        {
            process.StandardInput.WriteLine("DisposeDataSanitizationAgent");
            // Reading starts before the wait for exit, so the child cannot stall on a full output
            // pipe.
            Task<string> output = process.StandardOutput.ReadToEndAsync();
            Assert.True(process.WaitForExit(Timeout) && output.Wait(Timeout), "The program did not exit.");
            return output.Result;
        }
    }
}
