using System.IO;

namespace com.bravarex.piwis.Common.Util
{
    public static class FileSystemExtensions
    {
        /// <summary>
        /// Whether the path names an existing folder.
        /// </summary>
        public static bool IsDirectory(this FileInfo fileInfo)
        {
            return Directory.Exists(fileInfo.FullName);
        }

        /// <summary>
        /// Copies the folder's files and subfolders into target, overwriting existing files when asked.
        /// </summary>
        public static void CopyTo(this DirectoryInfo source, string target, bool overwrite)
        {
            Directory.CreateDirectory(target);
            foreach (var file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(target, file.Name), overwrite);
            }
            foreach (var directory in source.GetDirectories())
            {
                directory.CopyTo(Path.Combine(target, directory.Name), overwrite);
            }
        }
    }
}
