/*
 * Static helpers that get the current process id and launch an executable by path. Each logs
 * failures through Logger with a resource message instead of throwing, so callers see only a null
 * id or a process that did not start.
 */
using System;
using System.Diagnostics;
using System.IO;
using com.bravarex.piwis.Ipc.Client.Logging;
using com.bravarex.piwis.Ipc.Client.Resources;

namespace com.bravarex.piwis.Ipc.Client.Util
{
    public static class ProcessMethods
    {
        /// <summary>
        /// Returns the id as a boxed int, or null when the platform or the Win32 lookup fails, so
        /// callers must check for null before unboxing.
        /// </summary>
        public static object GetCurrentProcessId()
        {
            object id;
            try
            {
                Process p = Process.GetCurrentProcess();
                id = p.Id;
            }
            catch (PlatformNotSupportedException ex)
            {
                Logger.LogError(ErrorStrings.ERROR0008, ex);
                id = null;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                Logger.LogError(ErrorStrings.ERROR0008, ex);
                id = null;
            }
            return id;
        }

        /// <summary>
        /// Checks that the file exists before starting it and logs ERROR0010 if it does not. The
        /// catches cover start failures after that check, such as the file disappearing or a Win32
        /// error.
        /// </summary>
        public static void RunProcess(string pathToExecutable)
        {
            try
            {
                if (File.Exists(pathToExecutable))
                {
                    Process.Start(pathToExecutable);
                }
                else
                {
                    Logger.LogError(string.Format(ErrorStrings.ERROR0010, pathToExecutable));
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0010, pathToExecutable), ex);
            }
            catch (ObjectDisposedException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0010, pathToExecutable), ex);
            }
            catch (FileNotFoundException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0010, pathToExecutable), ex);
            }
        }

        /// <summary>
        /// Joins the arguments with single spaces into one command-line string without quoting, so
        /// args {"-a", "b c"} become "-a b c" and the space inside "b c" is lost as a boundary. A
        /// null array starts the file with no arguments. A call that passes only a path binds to
        /// the other overload.
        /// </summary>
        public static void RunProcess(string pathToExecutable, params string[] args)
        {
            try
            {
                if (File.Exists(pathToExecutable))
                {
                    if (args == null)
                    {
                        Process.Start(pathToExecutable);
                    }
                    else
                    {
                        Process.Start(pathToExecutable, string.Join(" ", args));
                    }
                }
                else
                {
                    Logger.LogError(string.Format(ErrorStrings.ERROR0010, pathToExecutable));
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0010, pathToExecutable), ex);
            }
            catch (ObjectDisposedException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0010, pathToExecutable), ex);
            }
            catch (FileNotFoundException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0010, pathToExecutable), ex);
            }
        }

    }
}
