/*
 * Saves uploaded form files through FileIOHelper and returns the stored paths it produces, or
 * deletes stored files by path. Each delete prepends "~/" to the path before calling
 * DeleteStaticFileIfExists.
 */
using Microsoft.AspNetCore.Http;
using RalraTra.Common.Helpers;
using System.Collections.Generic;

namespace RalraTra.Common.Extensions
{
    public static class FormFileExtensions
    {

        /// <summary>
        /// A null file saves nothing and returns an empty string.
        /// </summary>
        public static string SaveFileGetServerPath(this IFormFile file, string serverFolder, string webRootPath)
        {
            string relativeFilePath = "";
            if (file != null)
            {
                relativeFilePath = FileIOHelper.SaveFileGetDbPath(serverFolder, webRootPath, file);
            }
            return relativeFilePath;
        }

        public static string SaveFileGetServerPath(this IFormFileCollection files, string serverFolder, string webRootPath)
        {
            string relativeFilePath = "";
            // Only the first file is saved and any others are ignored; an empty collection returns
            // an empty string.
            if (files.Count > 0) // only process 1 ( for single )
            {
                relativeFilePath = files[0].SaveFileGetServerPath(serverFolder, webRootPath);
            }
            return relativeFilePath;
        }

        public static List<string> SaveFilesGetServerPaths(this IFormFileCollection files, string serverFolder, string webRootPath)
        {
            // An empty collection returns null, not an empty list. Null entries are skipped, so
            // the list can hold fewer paths than there are files.
            List<string> paths = null;
            if (files.Count > 0)
            {
                paths = new List<string>();
                foreach (var file in files)
                {
                    if (file != null)
                    {
                        paths.Add(FileIOHelper.SaveFileGetDbPath(serverFolder, webRootPath, file));
                    }
                }
            }
            return paths;
        }
        public static void DeleteFileFromServer(this IFormFileCollection files, string filePath, string webRootPath)
        {
            // A stored path such as "uploads/a.png" becomes "~/uploads/a.png".
            FileIOHelper.DeleteStaticFileIfExists("~/" + filePath, webRootPath);
        }

        public static void DeleteFilesFromServer(this IFormFileCollection files, List<string> filePaths, string webRootPath)
        {
            // Paths are deleted one at a time in list order; a null list throws when the loop
            // starts.
            foreach (var filePath in filePaths)
            {
                FileIOHelper.DeleteStaticFileIfExists("~/" + filePath, webRootPath);
            }
        }


        public static void DeleteFileFromServer(this IFormFile file, string filePath, string webRootPath)
        {
            FileIOHelper.DeleteStaticFileIfExists("~/" + filePath, webRootPath);
        }
    }
}
