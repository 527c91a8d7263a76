using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
#if !NET40
using System.Management;
#endif
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.Common.Registry;

namespace com.bravarex.piwis.Common
{
    public class Helper
    {
        public static bool IsDesignMode => LicenseManager.UsageMode == LicenseUsageMode.Designtime;

        public static bool IsConsistent
        {
            get
            {
                try
                {
                    var testerStatus = PiwisRegistry.TesterStatus;
                    if (string.IsNullOrEmpty(testerStatus))
                    {
                        testerStatus = "0x0100";
                    }
                    return !((Convert.ToInt16(testerStatus, 16) & 0x100) == 0x100);
                }
                catch (Exception e)
                {
                    Logger.LogError("Helper.IsConsistent", e);
                }
                return false;
            }
        }

        public static bool IsOnline()
        {
            try
            {
                Dns.GetHostEntry("www.google.com");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string CleanFileName(string dirtyFileName)
        {
            var invalid = Path.GetInvalidFileNameChars();
            var newFileName = new string(dirtyFileName.Where(x => !invalid.Contains(x)).ToArray());
            Logger.LogDebug("Helper.CleanFileName() '{0}' => '{1}'", dirtyFileName, newFileName);
            return newFileName;
        }

        public static string GetCurrentUserSid()
        {
            var id = WindowsIdentity.GetCurrent();
            if (id != null && id.User != null)
            {
                return id.User.Value;
            }
            return null;
        }

        public static string GetCurrentUserName()
        {
            var id = WindowsIdentity.GetCurrent();
            return id?.Name;
        }

        public static string FindResource([CallerMemberName] string resourceKey = "")
        {
            if (string.IsNullOrEmpty(resourceKey) || Application.Current == null)
            {
                return string.Empty;
            }
            var resource = Application.Current.TryFindResource(resourceKey);
            return resource == null ? string.Empty : resource.ToString();
        }

        private static int ExecuteCommand(string command, string arguments, int timeout = 300)
        {
            Logger.LogDebug("Helper.ExecuteCommand() command: {0}, arguments: {1}, timeout: {2}", command, arguments, timeout);
            var exitCode = -1;
            using var process = new Process
            {
                StartInfo =
                {
                    FileName = command,
                    Arguments = arguments,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            try
            {
                process.Start();
                Logger.LogDebug("Helper.ExecuteCommand() will wait {0} seconds for process exit", timeout);
                process.WaitForExit(timeout * 1000);
                if (!process.HasExited)
                {
                    Logger.LogWarning("Helper.ExecuteCommand() timeout, going to kill process: {0}", process.Id);
                    process.Kill();
                    process.WaitForExit();
                }
                exitCode = process.ExitCode;
            }
            catch (Exception e)
            {
                Logger.LogError("Helper.ExecuteCommand() error", e);
            }
            finally
            {
                Logger.LogDebug("Helper.ExecuteCommand() exitCode: {0}", exitCode);
            }
            return exitCode;
        }

        public static int ExecuteCommand(string command, string arguments, string redirectOutputFileName = "", int timeout = 10)
        {
            Logger.LogDebug("Helper.ExecuteCommand() command: {0}, arguments: {1}, redirectOutputFileName: {2}", command, arguments, redirectOutputFileName);
            try
            {
                var sw = new Stopwatch();
                sw.Start();
                if (arguments.ToLowerInvariant().Contains("chkdsk"))
                {
                    return ExecuteCommand(command, arguments, timeout);
                }
                using var process = new Process
                {
                    StartInfo =
                    {
                        FileName = command,
                        Arguments = arguments,
                        RedirectStandardError = true,
                        RedirectStandardOutput = true,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden
                    }
                };
                var started = process.Start();
                var standardOutputTask = process.StandardOutput.ReadToEndAsync();
                var standardErrorTask = process.StandardError.ReadToEndAsync();
                Logger.LogDebug("Helper.ExecuteCommand() will wait {0} seconds for process exit", timeout);
                process.WaitForExit(timeout * 1000);
                if (!process.HasExited)
                {
                    Logger.LogWarning("Helper.ExecuteCommand() timeout, going to kill process: {0}", process.Id);
                    process.Kill();
                    process.WaitForExit();
                }
                var standardOutput = standardOutputTask.Result;
                var standardError = standardErrorTask.Result;
                Logger.LogDebug("Helper.ExecuteCommand() process is done: {0}, Id: {1}, ExitCode: {2}, time: {3} ms.", started, process.Id, process.ExitCode, sw.ElapsedMilliseconds);
                if (!string.IsNullOrWhiteSpace(standardOutput))
                {
                    Logger.LogDebug("Helper.ExecuteCommand() standardOutput: {0}", standardOutput);
                }
                if (!string.IsNullOrWhiteSpace(standardError))
                {
                    Logger.LogWarning("Helper.ExecuteCommand() standardError: {0}", standardError);
                }

                if (!string.IsNullOrEmpty(redirectOutputFileName))
                {
                    File.WriteAllText(redirectOutputFileName, standardOutput);
                }
                return process.ExitCode;
            }
            catch (Exception ex)
            {
                Logger.LogError("Helper.ExecuteCommand() error", ex);
                throw;
            }
        }

        public static int ExecuteCommandWithOutput(string command, string arguments, out string redirectedOutput, int timeout = 10)
        {
            Logger.LogDebug("Helper.ExecuteCommand() command: {0}, arguments: {1}", command,
                arguments);
            var sw = new Stopwatch();
            sw.Start();
            if (arguments.ToLowerInvariant().Contains("chkdsk"))
            {
                redirectedOutput = "";
                return ExecuteCommand(command, arguments, timeout);
            }
            using var process = new Process
            {
                StartInfo =
                        {
                            FileName = command,
                            Arguments = arguments,
                            RedirectStandardError = true,
                            RedirectStandardOutput = true,
                            UseShellExecute = false,
                            CreateNoWindow = true,
                            WindowStyle = ProcessWindowStyle.Hidden
                        }
            };
            var started = process.Start();
            var standardOutputTask = process.StandardOutput.ReadToEndAsync();
            var standardErrorTask = process.StandardError.ReadToEndAsync();
            Logger.LogDebug("Helper.ExecuteCommand() will wait {0} seconds for process exit", timeout);
            process.WaitForExit(timeout * 1000);
            if (!process.HasExited)
            {
                Logger.LogWarning("Helper.ExecuteCommand() timeout, going to kill process: {0}", process.Id);
                process.Kill();
                process.WaitForExit();
            }
            var standardOutput = standardOutputTask.Result;
            var standardError = standardErrorTask.Result;
            Logger.LogDebug("Helper.ExecuteCommand() process is done: {0}, Id: {1}, ExitCode: {2}, time: {3} ms and output: {4}.", started, process.Id, process.ExitCode, sw.ElapsedMilliseconds, standardOutput);
            if (!string.IsNullOrWhiteSpace(standardOutput))
            {
                Logger.LogDebug("Helper.ExecuteCommand() standardOutput: {0}", standardOutput);
            }
            if (!string.IsNullOrWhiteSpace(standardError))
            {
                Logger.LogWarning("Helper.ExecuteCommand() standardError: {0}", standardError);
            }
            redirectedOutput = standardOutput;
            return process.ExitCode;
        }

        public static void Shutdown(bool reboot)
        {
            Logger.LogDebug("Helper.Shutdown() reboot: {0}", reboot);
#if !NET40
            try
            {
                var objectsKlasse = new ManagementClass("Win32_OperatingSystem");
                objectsKlasse.Get();
                objectsKlasse.Scope.Options.EnablePrivileges = true;
                var methodParameters = objectsKlasse.GetMethodParameters("Win32Shutdown");
                methodParameters["Flags"] = reboot ? "2" : "1";
                methodParameters["Reserved"] = "0";
                foreach (var objectResult in objectsKlasse.GetInstances())
                {
                    Logger.LogInfo("Helper.Shutdown() instance: {0}", objectResult);
                    var instance = (ManagementObject) objectResult;
                    var result = instance.InvokeMethod("Win32Shutdown", methodParameters, null);
                    Logger.LogInfo("Helper.Shutdown() result: {0}", result);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Helper.Shutdown() error", e);
            }
#endif
        }
    }
}
