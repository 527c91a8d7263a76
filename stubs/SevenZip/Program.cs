/*
 * Stand-in for 7-Zip's Windows console program (tools\7za.exe), which ZipMethods runs: it turns the
 * '\' in its arguments into '/' and hands them on to Debian's 7za (package p7zip-full), passing its
 * output and exit code through.
 */
using System.Diagnostics;
using System.Linq;

namespace SevenZip
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var arguments = string.Join(" ", args.Select(a => "\"" + a.Replace('\\', '/') + "\""));
            var process = Process.Start(new ProcessStartInfo("7za", arguments) { UseShellExecute = false });
            process.WaitForExit();
            return process.ExitCode;
        }
    }
}
