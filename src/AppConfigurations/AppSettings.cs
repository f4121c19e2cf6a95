/*
 * Plain settable property classes that hold application configuration: the app's name, code and
 * gateway address, an optional secret, and optional groups for virtual directory, CORS and JWT
 * settings, with a separate ServiceOptions that carries its own JwtOptions.
 */
using System.Collections.Generic;

namespace RalraTra.Common.AppConfigurations
{
    public class AppSettings
    {
        public string AppName { get; set; }
        public string GatewayUrl { get; set; }
        public string AppCode { get; set; }

        public string? Secret { get; set; }
        public VirtualDirectoryOptions? VirtualDirectory { get; set; }
        public CorsOptions? CORS { get; set; }
        public JwtOptions? Jwt { get; set; }
    }
    public class CorsOptions
    {
        public List<string>? AllowedOrigins { get; set; }
        public List<string>? AllowedMethods { get; set; }
        public List<string>? AllowedHeaders { get; set; }
    }
    public class JwtOptions
    {
        public string Audience { get; set; }
        /// <summary>
        /// Audiences holds several accepted audiences next to the single Audience value.
        /// </summary>
        public string[]? Audiences { get; set; }
        public string Issuer { get; set; }
        public string Secret { get; set; }
    }
    public class ServiceOptions
    {
        /// <summary>
        /// GatewayUrl and SigningKey start as empty strings, not null; Jwt has no default and stays
        /// null until it is set.
        /// </summary>
        public string GatewayUrl { get; set; } = string.Empty;
        public string SigningKey { get; set; } = string.Empty;
        public JwtOptions Jwt { get; set; }
    }

    public class VirtualDirectoryOptions
    {
        /// <summary>
        /// When IsEnabled is true, GetProcessedContentPath in WebHostEnvironmentExtensions uses
        /// Name as a folder beside the content root.
        /// </summary>
        public bool IsEnabled { get; set; }
        public string? Name { get; set; }
    }
}
