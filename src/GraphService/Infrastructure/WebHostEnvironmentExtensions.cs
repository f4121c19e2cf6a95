/*
 * Works out the root folder for stored files from hosting settings, then uses it to save base64
 * file payloads and to delete stored files. Both file methods resolve that root again on every
 * call, so they follow the settings current at that call.
 */
using System;
using System.IO;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using RalraTra.Common.AppConfigurations;
using RalraTra.Common.Extensions;
using RalraTra.Common.Helpers;
using RalraTra.Primitives.Types.Models;

namespace GraphService.Infrastructure
{
    public static class WebHostEnvironmentExtensions
    {
        public static string GetProcessedContentPath(
            this IWebHostEnvironment env,
            IOptions<AppSettings> appSettingOptions)
        {
            // If the options or their Value are null, the path stays at the content root.
            var appSetting = appSettingOptions?.Value;
            var path = env.ContentRootPath;

            if (appSetting != null)
            {
                // With the virtual directory on, the path is the sibling of the content root named
                // by it. Otherwise the web root is used, even when VirtualDirectory is null.
                path = appSetting.VirtualDirectory?.IsEnabled == true
                    ? Path.Combine(env.ContentRootPath, ".." + Path.DirectorySeparatorChar + appSetting.VirtualDirectory?.Name)
                    : env.WebRootPath;
            }

            return path;
        }
        public static string SaveFileAndGetServerPath(
            this IWebHostEnvironment env,
            string contentPath,
            FileModel fileDTO,
            IOptions<AppSettings> appSettingOptions)
        {
            // The whole payload is decoded into memory first. Invalid base64 throws
            // FormatException before anything is written, and a null model or null data throws
            // ArgumentNullException.
            var bytes = Convert.FromBase64String(fileDTO?.Data);

            // The form file spans the full buffer from offset 0, with the file name used as both
            // the form field name and the file name.
            return new FormFile(new MemoryStream(bytes), 0, bytes.Length, fileDTO?.Name, fileDTO?.Name)
                .SaveFileGetServerPath(contentPath, env.GetProcessedContentPath(appSettingOptions));
        }

        public static void DeleteServerFile(
            this IWebHostEnvironment env,
            string fileDynamicString,
            IOptions<AppSettings> appSettingOptions)
        {
            // Deletion resolves its root the same way as saving does.
            FileIOHelper.DeleteStaticFileIfExists(fileDynamicString, env.GetProcessedContentPath(appSettingOptions));
        }
    }
}
