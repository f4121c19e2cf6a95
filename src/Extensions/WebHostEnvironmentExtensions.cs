/*
 * Resolves the root folder for static files from AppSettings, then saves base64 file payloads
 * there or deletes stored files, passing the work to FormFileExtensions and FileIOHelper.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using RalraTra.Common.AppConfigurations;
using RalraTra.Common.Helpers;
using RalraTra.Common.Paging;
using RalraTra.Primitives.Types.Models;
using System;
using System.IO;

namespace RalraTra.Common.Extensions
{
    public static class WebHostEnvironmentExtensions
    {
        /// <summary>
        /// With a virtual directory enabled the path is a sibling folder of the content root;
        /// otherwise it is the web root.
        /// </summary>
        public static string GetProcessedContentPath(this IWebHostEnvironment env, IOptions<AppSettings> appSettingOptions)
        {
            // With null options or a null Value, the path falls back to ContentRootPath, not
            // WebRootPath. With content root "/srv/api" and Name "files", Path.Combine gives
            // "/srv/api/../files" without normalizing it.
            AppSettings? appSettings = appSettingOptions?.Value;
            string contentPath = env.ContentRootPath;
            if (appSettings != null)
            {
                contentPath = appSettings.VirtualDirectory?.IsEnabled == true ? Path.Combine(env.ContentRootPath, ".." + Path.DirectorySeparatorChar + appSettings.VirtualDirectory?.Name) : env.WebRootPath;

            }
            return contentPath;
        }

        public static string SaveFileAndGetServerPath(this IWebHostEnvironment env, string contentPath, FileModel? fileDTO, IOptions<AppSettings> appSettingOptions)
        {
            // Data must be valid base64, and a null fileDTO or null Data makes FromBase64String
            // throw. The bytes are wrapped in an in-memory FormFile so they follow the same save
            // path as uploads, with Name used as both the field name and the file name.
            byte[] fileBytes = Convert.FromBase64String(fileDTO?.Data);
            IFormFile file = new FormFile(new MemoryStream(fileBytes), 0, fileBytes.Length, fileDTO?.Name, fileDTO?.Name);

            // contentPath is passed as the folder under the root returned by
            // GetProcessedContentPath.
            return file.SaveFileGetServerPath(contentPath, env.GetProcessedContentPath(appSettingOptions));
        }

        public static void DeleteServerFile(this IWebHostEnvironment env, string fileDynamicString, IOptions<AppSettings> appSettingOptions)
        {
            // fileDynamicString is passed unchanged, whereas the delete methods in
            // FormFileExtensions prepend "~/" themselves.
            FileIOHelper.DeleteStaticFileIfExists(fileDynamicString, env.GetProcessedContentPath(appSettingOptions));
        }
    }
}
