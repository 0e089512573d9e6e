/*
 * Runs the server stub and the autopilot as separate dotnet processes that meet only through a
 * loopback port, then checks the autopilot's output and log. Each case's numbers follow the port
 * on the server's command line, so the server reads them as x, y, vx, vy, fuel and the pad's two
 * edges.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Autopilot
{
    public class LandingTests
    {
        // Starts as: x y vx vy fuel, then the pad's left and right edge.
        [Theory]
        [InlineData("0 100 0 0 100 40 80", "Motory nahoru, doleva, doprava:001")]
        [InlineData("100 100 0 0 100 20 60", "Motory nahoru, doleva, doprava:010")]
        [InlineData("10 30 0 0 100 30 90", "Motory nahoru, doleva, doprava:010")]
        public void FliesFromStartToLanding(string start, string logLine)
        {
            // Port 0 lets the OS choose a free port, and the probe is stopped so the server can
            // bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using Process server = Start("LanderServer.dll", port + " " + start, null);
            try
            {
                // Reading the server's first line waits until its listener has started, so the
                // autopilot does not connect too early.
                server.StandardOutput.ReadLine();
                // A fresh directory for each case keeps each autopilot's Log.txt apart.
                string dir = Directory.CreateTempSubdirectory().FullName;
                using Process autopilot = Start("Autopilot.dll", "127.0.0.1:" + port + " 1", dir);
                autopilot.StandardInput.Close();
                string[] lines = autopilot.StandardOutput.ReadToEnd().TrimEnd().Split('\n');
                autopilot.WaitForExit();

                Assert.StartsWith("Landed", lines[lines.Length - 1]);
                Assert.Contains(logLine, File.ReadAllLines(Path.Combine(dir, "Log.txt")));
            }
            finally
            {
                // The server is killed here because its request loop never ends by itself.
                server.Kill();
            }
        }

        static Process Start(string dll, string arguments, string workingDirectory)
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, dll) + " " + arguments)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = workingDirectory ?? AppContext.BaseDirectory,
            };
            // A null working directory falls back to the test's output folder, which is where the
            // server is started.
            return Process.Start(info);
        }
    }
}
