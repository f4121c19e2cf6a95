using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.IO;
using static RalraTra.Common.Helpers.FileLogHelper;

namespace RalraTra.Common.Logging
{
    /// <summary>
    /// Registers the provider as a singleton and binds its options from the given delegate.
    /// </summary>
    public static class FileLoggerExtensions
    {
        public static ILoggingBuilder AddFileLogger(this ILoggingBuilder builder,
            Action<FileLoggerOptions> configure)
        {
            builder.Services.AddSingleton<ILoggerProvider, FileLoggerProvider>();
            builder.Services.Configure(configure);
            return builder;
        }
    }

    public class FileLoggerOptions
    {
        public virtual string? FilePath { get; set; }
        public virtual string? FolderPath { get; set; }
    }

    /// <summary>
    /// This alias is the name used for the provider's section in logging configuration.
    /// </summary>
    [ProviderAlias("FileLogger")]
    public class FileLoggerProvider : ILoggerProvider
    {
        public readonly FileLoggerOptions Options;

        public FileLoggerProvider(IOptions<FileLoggerOptions> _options)
        {
            Options = _options.Value;

            // Only the folder is created. An empty FolderPath skips this step.
            if (!string.IsNullOrEmpty(Options.FolderPath) && !Directory.Exists(Options.FolderPath))
            {
                Directory.CreateDirectory(Options.FolderPath);
            }
        }

        /// <summary>
        /// Every category gets a logger that shares this provider, and the category name is not
        /// passed on.
        /// </summary>
        public ILogger CreateLogger(string categoryName) => new FileLogger(this);

        /// <summary>
        /// The provider holds no disposable state of its own.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
