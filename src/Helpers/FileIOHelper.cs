/*
 * Maps application-relative paths such as "~/uploads/x.png" onto files under a web root, then
 * saves uploads there or finds, reads or deletes them. Each method turns forward slashes into the
 * platform separator and drops the leading "~" before prefixing webRootPath.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.IO;

namespace RalraTra.Common.Helpers
{
    public class FileIOHelper
    {
        /// <summary>
        /// The stored name is the current tick count, an underscore, a dash-free GUID and the
        /// upload's extension, which keeps names from colliding. dynamicDirectoryPath is
        /// concatenated directly, so it needs a trailing "/". With "~/uploads/" the result is
        /// "~/uploads/&lt;ticks&gt;_&lt;guid&gt;.png", and the file lands at webRootPath plus
        /// "/uploads/..." in platform form.
        /// </summary>
        public static string SaveFileGetDbPath(string dynamicDirectoryPath, string webRootPath, IFormFile file)
        {
            var ticks = DateTime.Now.Ticks;
            var newFileName = $"{ticks}_{Guid.NewGuid():N}{Path.GetExtension(file.FileName)}";
            var dbPath = $"{dynamicDirectoryPath}{newFileName}";

            var actualPath = $"{webRootPath}{dbPath.Replace('/', Path.DirectorySeparatorChar).Replace("~", "")}";
            var actualFolderPath = $"{webRootPath}{dynamicDirectoryPath.Replace('/', Path.DirectorySeparatorChar).Replace("~", "")}";

            if (!Directory.Exists(actualFolderPath)) { Directory.CreateDirectory(actualFolderPath); }
            using (var stream = new FileStream(actualPath, FileMode.Create))
                file.CopyTo(stream);
            return dbPath;
        }
        public static void DeleteStaticFileIfExists(string dbPath, string webRootPath)
        {
            var actualFilePath = dbPath.Replace("~/", $"{Path.DirectorySeparatorChar}").Replace('/', Path.DirectorySeparatorChar);
            var fileInfo = new FileInfo($"{webRootPath}{actualFilePath}");
            if (fileInfo.Exists)
            {
                File.Delete(fileInfo.FullName);
            }
        }
        public static FileInfo? GetStaticFileIfExists(string dbPath, string webRootPath)
        {
            var actualFilePath = dbPath.Replace("~/", $"{Path.DirectorySeparatorChar}").Replace('/', Path.DirectorySeparatorChar);
            var fileInfo = new FileInfo($"{webRootPath}{actualFilePath}");
            if (!fileInfo.Exists)
            {
                return null;
            }
            return fileInfo;
        }
        /// <summary>
        /// Returns an empty string, not null, when the file is absent.
        /// </summary>
        public static string GetStaticFileContentIfExists(string dbPath, string webRootPath)
        {
            var actualFilePath = dbPath.Replace("~/", $"{Path.DirectorySeparatorChar}").Replace('/', Path.DirectorySeparatorChar);
            var fileInfo = new FileInfo($"{webRootPath}{actualFilePath}");
            string fileContent = "";
            if (fileInfo.Exists)
            {
                fileContent = File.ReadAllText(fileInfo.FullName);
            }
            return fileContent;
        }
    }
}
