/*
 * Builds the base URI of the current request and converts between absolute URLs and "~/"-rooted
 * paths, adding or removing an optional virtual-directory segment. CheckAndGetDynamicUri and
 * CheckAndGetAbsoluteUri reverse each other when both use the same request and directory name.
 */
using System;
using Microsoft.AspNetCore.Http;

namespace RalraTra.Common.Extensions
{
    public static class RequestExtensions
    {
        /// <summary>
        /// Get absolute uri
        /// https://example.com
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static string GetAbsoluteUri(this HttpRequest request)
        {
            Uri uri = new Uri($"{request.Scheme}://{request.Host}/");

            return uri.AbsoluteUri;
        }

        /// <summary>
        /// Get absolute uri
        /// https://example.com:8080/
        /// </summary>
        /// <param name="request"></param>
        /// <param name="scheme"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        public static string GetAbsoluteUri(this HttpRequest request, string? scheme = default, string? host = default, int? port = default)
        {
            // Each of scheme, host and port that is null falls back to the request's own value.
            string value = $"{scheme ?? request.Scheme}://{host ?? request.Host.Host}:{port ?? request.Host.Port}/";

            Uri uri = new Uri(value);

            return uri.AbsoluteUri;
        }

        public static string CheckAndGetDynamicUri(this HttpRequest request, string uriToCheck, string virtualDirectoryName = "")
        {
            // With only the request argument, the one-parameter overload is chosen, so the port
            // comes from the Host header as is.
            string requestAbsoluteUri = GetAbsoluteUri(request);
            if (uriToCheck.Contains(requestAbsoluteUri))
            {
                if (!string.IsNullOrEmpty(virtualDirectoryName))
                {
                    // Drops the virtual directory that follows the base before the base is swapped
                    // for "~/", the reverse of CheckAndGetAbsoluteUri.
                    uriToCheck = uriToCheck.Replace($"{requestAbsoluteUri}{virtualDirectoryName}/", requestAbsoluteUri);
                }
                uriToCheck = uriToCheck.Replace(requestAbsoluteUri, "~/");
            }
            return uriToCheck;
        }

        public static string CheckAndGetAbsoluteUri(this HttpRequest request, string uriToCheck, string virtualDirectoryName = "")
        {
            string requestAbsoluteUri = GetAbsoluteUri(request);
            if (uriToCheck.Contains("~/"))
            {
                if (!string.IsNullOrEmpty(virtualDirectoryName))
                {
                    uriToCheck = uriToCheck.Replace("~/", $"~/{virtualDirectoryName}/");
                }
                uriToCheck = uriToCheck.Replace("~/", requestAbsoluteUri);
            }
            return uriToCheck;
        }

        public static string CheckAndGetAbsoluteUri(this HttpRequest request, string uriToCheck, string virtualDirectoryName = "", string? scheme = default, string? host = default, int? port = default)
        {
            // Differs from the overload above only in building the base from the scheme, host and
            // port overrides.
            string requestAbsoluteUri = GetAbsoluteUri(request, scheme, host, port);
            if (uriToCheck.Contains("~/"))
            {
                if (!string.IsNullOrEmpty(virtualDirectoryName))
                {
                    uriToCheck = uriToCheck.Replace("~/", $"~/{virtualDirectoryName}/");
                }
                uriToCheck = uriToCheck.Replace("~/", requestAbsoluteUri);
            }
            return uriToCheck;
        }
    }
}
