/*
 * Builds zip archives from files and folders, and re-packs an existing zip with a password.
 * CreateZipFile copies the inputs into a fresh temp folder, zips that folder to a temp file, then
 * moves the archive to its target, so the target only ever receives a finished archive.
 * ProtectZipFile extracts a zip into a temp folder and packs it again with a password using the
 * external 7za tool, which Execute7Zip runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using com.bravarex.piwis.Common.Logging;
using System.Security.Permissions;

namespace com.bravarex.piwis.Common.Util
{
    /// <summary>
    ///     Collection of methods for ZIP handling
    /// </summary>
    public class ZipMethods
    {
        /// <summary>
        ///     Create a zip file from a given file or folder.
        ///     If the <paramref name="fullPath" /> is an existing file, only that file will be zipped
        ///     If the <paramref name="fullPath" /> is an existing directory, all directories and files will be zipped
        /// </summary>
        /// <param name="fullPath">Full name of file OR directory</param>
        public static string CreateZipFile(string fullPath, string archivePrefix = null)
        {
            // The archive lands in the input's parent folder, and the null prefix names it after
            // the input: C:\logs\run.txt gives C:\logs\run.zip, and the folder C:\logs\data gives
            // C:\logs\data.zip.
            var fileInfo = new FileInfo(fullPath);
            return CreateZipFile(new[]{ fullPath}, fileInfo.DirectoryName, archivePrefix);
        }

        public static string CreateZipFile(string[] files, string zipLocation, string archivePrefix = "Archive")
        {
            Logger.LogDebug("ZipMethods.CreateZipFile() files.count: {0}, zipLocation: {1} archivePrefix: {2}"
                , files.Length, zipLocation, archivePrefix);
            DirectoryInfo tempDir = null;
            // The temp archive path is chosen before the try block so the catch can clean it up;
            // nothing exists at that path until CreateFromDirectory runs.
            var zipFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                // An empty array returns an empty string without touching the disk; a null array
                // fails earlier, in the debug log call above, and that exception reaches the
                // caller.
                if (files.Length < 1)
                {
                    return string.Empty;
                }
                //create temp directory
                tempDir = CreateTempPath();
                Logger.LogDebug("ZipMethods.CreateZipFile() tempDir: {0}", tempDir);
                //copy files and directories to the temp directory
                foreach (string fileName in files)
                {
                    var sourcefileInfo = new FileInfo(fileName);
                    //Copy directory
                    if (sourcefileInfo.IsDirectory())
                    {
                        var subDirInfo = new DirectoryInfo(fileName);
                        // Each folder is copied under its own name into the temp folder, so it
                        // becomes a top-level folder in the archive.
                        var targetDir = Path.Combine(tempDir.FullName, subDirInfo.Name);
                        Logger.LogDebug("ZipMethods.CreateZipFile() Copy directory: {0} -> {1}", subDirInfo.FullName, targetDir);
                        subDirInfo.CopyTo(targetDir, true);
                    }
                    //Copy file
                    else
                    {
                        Logger.LogDebug("ZipMethods.CreateZipFile() Copy file: {0} -> {1}", sourcefileInfo.FullName, tempDir.FullName);
                        // Files are copied flat into the temp root by name; two inputs with the
                        // same file name make this copy throw, and the whole call returns an empty
                        // string.
                        sourcefileInfo.CopyTo(Path.Combine(tempDir.FullName, sourcefileInfo.Name));
                    }
                }
                // With a prefix the name is prefix_yyyyMMdd-HHmmssfff-threadId.zip, so calls on
                // different threads in the same millisecond do not clash; with a null prefix it is
                // the first input's name without its extension.
                string archiveName = archivePrefix != null 
                    ? $"{archivePrefix}_{DateTime.Now:yyyyMMdd-HHmmssfff}-{Thread.CurrentThread.ManagedThreadId}.zip"
                    : $"{Path.GetFileNameWithoutExtension(files[0])}.zip";
                Logger.LogDebug("ZipMethods.CreateZipFile() archiveName: {0}", archiveName);
                Logger.LogDebug("ZipMethods.CreateZipFile() zipFile: {0}", zipFile);
                ZipFile.CreateFromDirectory(tempDir.FullName, zipFile);

                // build relative path of target archive file
                string targetZip = Path.Combine(zipLocation, archiveName);
                Logger.LogDebug("ZipMethods.CreateZipFile() targetZip: {0}", targetZip);
                // File.Move throws when the destination exists, so an older archive with the same
                // name is removed first.
                if (File.Exists(targetZip))
                {
                    Logger.LogDebug("ZipMethods.CreateZipFile() going to delete targetZip: {0}", targetZip);
                    File.Delete(targetZip);
                }
                Logger.LogDebug("ZipMethods.CreateZipFile() going to move zipFile: {0} => targetZip: {1}", zipFile, targetZip);
                File.Move(zipFile, targetZip);
                // The temp zip has already been moved away, so in practice only the temp folder is
                // removed; deleting the missing file does not throw.
                CleanUp(tempDir.FullName, zipFile);
                return targetZip;
            }
            catch (Exception exception)
            {
                Logger.LogError("Error in CreateZipFile, ZipMethods Class", exception);
                if (tempDir != null) CleanUp(tempDir.FullName, zipFile);
                return string.Empty;
            }
        }

        
        /// <summary>
        /// Errors are logged and swallowed; because both deletes share one try, a failed folder
        /// delete also skips the file delete.
        /// </summary>
        private static void CleanUp(string tempDir, string tempZip)
        {
            try
            {
                Logger.LogDebug("ZipMethods.CleanUp() delete tempDir: {0}", tempDir);
                Directory.Delete(tempDir, true);
                Logger.LogDebug("ZipMethods.CleanUp() delete tempZip: {0}", tempZip);
                File.Delete(tempZip);
            }
            catch (Exception exception)
            {
                Logger.LogError("Error in CleanUp, ZipMethods Class", exception);
            }
        }

        /// <summary>
        /// Runs 7za with the given arguments and returns its exit code, which ProtectZipFile treats
        /// as failure when non-zero; loggedArguments lets a caller log a masked copy so a password
        /// never reaches the log.
        /// </summary>
        internal static int Execute7Zip(string arguments, string loggedArguments = null)
        {
            Logger.LogDebug("ZipMethods.Execute7Zip() arguments: {0}", loggedArguments ?? arguments);
            var startinfo = new ProcessStartInfo
            {
                FileName = @"tools\7za.exe",
                Arguments = arguments,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
                UseShellExecute = false,
            };
            using var process = new Process { StartInfo = startinfo };
            process.Start();
            // Standard error is read asynchronously while standard output is read to the end, so
            // the child cannot stall on a full error pipe while this thread waits on output.
            var errorTask = startinfo.RedirectStandardError ? process.StandardError.ReadToEndAsync() : Task.FromResult(string.Empty);
            var output = startinfo.RedirectStandardOutput ? process.StandardOutput.ReadToEnd() : string.Empty;
            var error = errorTask.Result;
            if (!string.IsNullOrWhiteSpace(output))
            {
                Logger.LogDebug("ZipMethods.Execute7Zip() output: {0}", output);
            }
            if (!string.IsNullOrWhiteSpace(error))
            {
                Logger.LogWarning("ZipMethods.Execute7Zip() error: {0}", error);
            }
            process.WaitForExit();
            return process.ExitCode;
        }

        public static bool ProtectZipFile(string zipfile, string password)
        {
            try
            {
                if (!File.Exists(zipfile))
                {
                    Logger.LogWarning("ZipMethods.ProtectZipFile() zipfile: {0} does not exists, exit...", zipfile);
                    return false;
                }
                var tempPath = CreateTempPath().FullName;
                if (!Directory.Exists(tempPath))
                {
                    Logger.LogWarning("ZipMethods.ProtectZipFile() tempPath: {0} does not exists, exit...", tempPath);
                    return false;
                }
                Logger.LogDebug("ZipMethods.ProtectZipFile() going to unpack zip: {0} to sourcePath: {1}", zipfile, tempPath);
                // x extracts while keeping folder paths, and -o takes the output folder with no
                // space after the switch.
                var unpackArguments = string.Format("x {0} -o{1}", QuoteArgument(zipfile), QuoteArgument(tempPath));
                if (Execute7Zip(unpackArguments) != 0)
                {
                    Logger.LogWarning("ZipMethods.ProtectZipFile() unpack of zip: {0} failed, zip is kept", zipfile);
                    Directory.Delete(tempPath, true);
                    return false;
                }
                Logger.LogDebug("ZipMethods.ProtectZipFile() going to delete zip: {0}", zipfile);
                // The original zip is deleted before re-packing so 7za writes a new archive
                // instead of updating the old one; after this point, a failure leaves only the
                // extracted files.
                File.Delete(zipfile);
                Logger.LogDebug("ZipMethods.ProtectZipFile() going to pack sourcePath: {0} to zip: {1} with password: {2}"
                    , tempPath, zipfile, new string('*', password.Length));
                // -p sets the password and -r recurses; packing temp\* puts the extracted
                // contents, not the temp folder itself, at the archive root.
                var zipArguments = string.Format("a {0} {1} -p{2} -r", QuoteArgument(zipfile), QuoteArgument(tempPath + @"\*"), QuoteArgument(password));
                var loggedZipArguments = string.Format("a {0} {1} -p{2} -r", QuoteArgument(zipfile), QuoteArgument(tempPath + @"\*"), new string('*', password.Length));
                if (Execute7Zip(zipArguments, loggedZipArguments) != 0)
                {
                    Logger.LogWarning("ZipMethods.ProtectZipFile() pack to zip: {0} failed, files are kept in: {1}", zipfile, tempPath);
                    return false;
                }
                Logger.LogDebug("ZipMethods.ProtectZipFile() delete tempPath: {0}", tempPath);
                Directory.Delete(tempPath, true);
                return true;
            }
            catch (Exception e)
            {
                // Any exception yields false and may leave the temp folder behind.
                Logger.LogError("ZipMethods.ProtectZipFile() Error:", e);
            }
            return false;
        }

        /// <summary>
        /// Quotes one argument by Windows command-line rules: backslashes before a quote are
        /// doubled and the quote is escaped, and trailing backslashes are doubled so they cannot
        /// escape the closing quote. For example, a"b becomes "a\"b", C:\tmp\ becomes "C:\tmp\\",
        /// and null becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var escaped = Regex.Replace(value ?? string.Empty, @"(\\*)""", "$1$1\\\"");
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }
        
        /// <summary>
        /// Creates a folder with a random name under the system temp path and returns it.
        /// </summary>
        private static DirectoryInfo CreateTempPath()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        }
    }
}
