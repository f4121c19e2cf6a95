/*
 * Adds a logging provider that writes entries to a file. AddFileLogger registers the provider and
 * binds the options delegate. The provider creates the configured folder when it is built. Each
 * logger it hands out works out its file path once through GetLogFilePath and then appends one
 * line per entry with AppendLine.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.IO;
using static RalraTra.Common.Helpers.FileLogHelper;

namespace RalraTra.Common.Logging
{
    public static class FileLoggerExtensions
    {
        public static ILoggingBuilder AddFileLogger(this ILoggingBuilder builder,
            Action<FileLoggerOptions> configure)
        {
            // The provider is a singleton, so the folder check in its constructor runs once per
            // service provider.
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

    [ProviderAlias("FileLogger")]
    public class FileLoggerProvider : ILoggerProvider
    {
        public readonly FileLoggerOptions Options;

        public FileLoggerProvider(IOptions<FileLoggerOptions> _options)
        {
            Options = _options.Value;

            if (!string.IsNullOrEmpty(Options.FolderPath) && !Directory.Exists(Options.FolderPath))
            {
                Directory.CreateDirectory(Options.FolderPath);
            }
        }

        /// <summary>
        /// The category name is ignored, so all categories write to the same file, and each call
        /// builds a new logger.
        /// </summary>
        public ILogger CreateLogger(string categoryName) => new FileLogger(this);

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Appends each entry as one line, time, level, message and any exception, to the file that
    /// the provider's options name.
    /// </summary>
    public class FileLogger : ILogger
    {
        readonly string _filePath;

        public FileLogger(FileLoggerProvider provider)
        {
            _filePath = GetLogFilePath(provider.Options);
        }

        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

        /// <summary>
        /// No minimum level is set here, so any filtering comes from the logging builder's own
        /// rules.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception,
            Func<TState, Exception?, string> formatter)
        {
            if (!IsEnabled(logLevel))
            {
                return;
            }

            // Uses local time to the millisecond, followed by the level name and then the
            // formatted message.
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{logLevel}] {formatter(state, exception)}";
            if (exception != null)
            {
                line += " " + exception;
            }
            AppendLine(_filePath, line);
        }
    }
}
