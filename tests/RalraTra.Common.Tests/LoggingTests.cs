using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using RalraTra.Common.Logging;

namespace RalraTra.Common.Tests;

public class LoggingTests
{
    [Fact]
    public void FileLogger_WritesEntriesAtOrAboveTheMinimumLevel()
    {
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "logs");
        using (var factory = LoggerFactory.Create(b => b
            .AddFileLogger(o => { o.FolderPath = folder; o.FilePath = "app.log"; })
            .AddConfiguration(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["LogLevel:Default"] = "Debug",
                ["FileLogger:LogLevel:Default"] = "Information",
            }).Build())))
        {
            var logger = factory.CreateLogger("Test");
            logger.LogDebug("hidden entry");
            logger.LogInformation("Saved {Count} rows", 3);
            Parallel.For(0, 20, i => logger.LogWarning("parallel {Index}", i));
            logger.LogError(new InvalidOperationException("boom"), "failed");
        }

        var lines = File.ReadAllLines(Path.Combine(folder, "app.log"));
        Assert.DoesNotContain(lines, l => l.Contains("hidden entry"));
        Assert.Contains(lines, l => l.Contains("[Information] Saved 3 rows"));
        Assert.Equal(20, lines.Count(l => l.Contains("[Warning] parallel")));
        Assert.Contains(lines, l => l.Contains("[Error] failed System.InvalidOperationException: boom"));
    }
}
