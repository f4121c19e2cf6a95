using System.Globalization;
using System.Security.Claims;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Session;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using RalraTra.Common.AppConfigurations;
using RalraTra.Common.Extensions;
using RalraTra.Common.Helpers;
using RalraTra.Primitives.Types.Models;
using static RalraTra.Common.Extensions.NumberFormatExtensions;
using static RalraTra.Common.Extensions.StringExtensions;

namespace RalraTra.Common.Tests;

public class ExtensionsTests
{
    [Fact]
    public void GetNameValue_ListsEachErrorCode()
    {
        var pairs = EnumExtension.GetNameValue<int, ErrorCode>();
        Assert.Equal(8, pairs.Count);
        Assert.Equal(("UNABLE_TO_INSERT", 2001), (pairs[0].Name, pairs[0].Value));
        Assert.Equal(("INVALID_USERNAME_OR_PASSWORD", 2008), (pairs[7].Name, pairs[7].Value));
    }

    [Fact]
    public void AppException_CarriesTextOrCode()
    {
        var fromText = new AppException("Out of stock", null);
        Assert.Equal(("Out of stock", "Out of stock", (ErrorCode)0), (fromText.Message, fromText.ErrorMessage, fromText.ErrorCode));
        var inner = new IOException();
        var thrown = Assert.Throws<AppException>(() => AppException.Throw(ErrorCode.INVALID_LINK, inner));
        Assert.Equal(("INVALID_LINK", "INVALID_LINK", ErrorCode.INVALID_LINK), (thrown.Message, thrown.ErrorMessage, thrown.ErrorCode));
        Assert.Same(inner, thrown.InnerException);
        Assert.Equal("desc", OrderDirection.DESC.GetDescription());
        Assert.Equal("", ((ErrorCode)1).GetDescription());
    }

    static ClaimsPrincipal User(params (string Type, string Value)[] claims) =>
        new(new ClaimsIdentity(claims.Select(c => new Claim(c.Type, c.Value)), "test"));

    [Fact]
    public void Claims_ReadUserRolesAndPermissions()
    {
        var user = User((ClaimTypes.NameIdentifier, "42"), (ClaimTypes.Role, "Administrator"), (ClaimTypes.Role, "User"),
            ("roles", "Administrator,User"), ("claims", "orders.view,orders.edit"), ("permission", "orders.view"),
            ("permission", "orders.edit"), ("appcode", "shop"), ("appclientid", "client-1"), ("roleids", "1,2"),
            ("appclientsubscriptionids", "7"), ("profilepicurl", "~/media/me.png"));
        var identity = user.Identity!;
        Assert.Equal(("42", "client-1", "shop", "7"), (identity.GetUserId(), identity.GetAppClientId(), identity.GetAppCode(), identity.GetAppSubscription()));
        Assert.Equal("1,2", ((ClaimsIdentity)identity).GetRoleIds());
        Assert.Equal("~/media/me.png", user.GetPfpUrl());
        Assert.True(identity.HasRoles("Root", "User"));
        Assert.False(identity.HasRoles("Root"));
        Assert.True(identity.HasClaims("orders.view,orders.edit"));
        Assert.False(identity.HasClaims("orders.view"));
        Assert.True(identity.HasRolesString("Administrator", "User"));
        Assert.False(identity.HasRolesString("Root") || identity.HasRolesString("Admin"));
        Assert.True(identity.HasRolesString("User", "Administrator"));
        Assert.True(identity.HasClaimsString("orders.view") && identity.HasClaimsString("orders.edit", "orders.view"));
        Assert.True(user.HasPermission("Orders", "VIEW"));
        Assert.True(user.HasPermission("orders.edit"));
        Assert.True(user.HasPermissions(new[] { "x.y", "orders.view" }));
        Assert.False(user.HasPermissions(new[] { "x.y" }));
        Assert.True(user.CanView("Orders") && user.CanUpdate("orders"));
        Assert.False(user.CanCreate("orders") || user.CanDelete("orders"));

        var nobody = User();
        Assert.Null(nobody.Identity!.GetUserId());
        Assert.Null(nobody.Identity.GetAppCode());
        Assert.False(nobody.Identity.HasRoles("User") || nobody.Identity.HasClaims("x") || nobody.Identity.HasRolesString("User"));
        Assert.False(nobody.CanView("orders"));
        Assert.Equal("", nobody.GetPfpUrl());
    }

    class WebHost : IWebHostEnvironment
    {
        public string WebRootPath { get; set; } = "";
        public IFileProvider WebRootFileProvider { get; set; } = null!;
        public string ApplicationName { get; set; } = "Tests";
        public IFileProvider ContentRootFileProvider { get; set; } = null!;
        public string ContentRootPath { get; set; } = "";
        public string EnvironmentName { get; set; } = "Development";
    }

    [Fact]
    public void FormFile_SavedFoundReadAndDeleted()
    {
        var webRoot = Directory.CreateTempSubdirectory().FullName;
        var file = new FormFile(new MemoryStream("hello"u8.ToArray()), 0, 5, "file", "note.txt");
        var path = file.SaveFileGetServerPath(AppConstants.FolderPaths.MEDIA + "/", webRoot);
        Assert.StartsWith("~/media/", path);
        Assert.EndsWith(".txt", path);
        Assert.Equal("hello", FileIOHelper.GetStaticFileContentIfExists(path, webRoot));
        Assert.Equal(Path.Combine(webRoot, "media", path[8..]), FileIOHelper.GetStaticFileIfExists(path, webRoot)!.FullName);
        file.DeleteFileFromServer(path[2..], webRoot);
        Assert.Null(FileIOHelper.GetStaticFileIfExists(path, webRoot));
        Assert.Equal("", FileIOHelper.GetStaticFileContentIfExists(path, webRoot));

        var files = new FormFileCollection { file };
        var saved = files.SaveFilesGetServerPaths("~/docs/", webRoot)!;
        Assert.NotNull(FileIOHelper.GetStaticFileIfExists(saved.Single(), webRoot));
        files.DeleteFilesFromServer(saved.Select(p => p[2..]).ToList(), webRoot);
        Assert.Null(FileIOHelper.GetStaticFileIfExists(saved[0], webRoot));
        Assert.Null(new FormFileCollection().SaveFilesGetServerPaths("~/docs/", webRoot));
        Assert.Equal("", new FormFileCollection().SaveFileGetServerPath("~/docs/", webRoot));
    }

    [Fact]
    public void WebHost_SavesBase64FileUnderWebRootOrVirtualDirectory()
    {
        var root = Directory.CreateTempSubdirectory().FullName;
        var env = new WebHost { ContentRootPath = Path.Combine(root, "app"), WebRootPath = Path.Combine(root, "app", "wwwroot") };
        var model = new FileModel { Name = "a.txt", Data = Convert.ToBase64String("data"u8.ToArray()) };
        var saves = new Func<IOptions<AppSettings>, string>[]
        {
            o => env.SaveFileAndGetServerPath("~/media/", model, o),
            o => GraphService.Infrastructure.WebHostEnvironmentExtensions.SaveFileAndGetServerPath(env, "~/media/", model, o),
        };
        var deletes = new Action<string, IOptions<AppSettings>>[]
        {
            (p, o) => env.DeleteServerFile(p, o),
            (p, o) => GraphService.Infrastructure.WebHostEnvironmentExtensions.DeleteServerFile(env, p, o),
        };
        for (int i = 0; i < 2; i++)
        {
            foreach (var (enabled, folder) in new[] { (false, env.WebRootPath), (true, Path.Combine(root, "shared")) })
            {
                var options = Options.Create(new AppSettings { VirtualDirectory = new() { IsEnabled = enabled, Name = "shared" } });
                var path = saves[i](options);
                var full = Path.Combine(folder, "media", path[8..]);
                Assert.Equal("data", File.ReadAllText(full));
                deletes[i](path, options);
                Assert.False(File.Exists(full));
            }
        }
        Assert.Equal(Path.Combine(root, "shared"), Path.GetFullPath(env.GetProcessedContentPath(
            Options.Create(new AppSettings { VirtualDirectory = new() { IsEnabled = true, Name = "shared" } }))));
        Assert.Equal(env.ContentRootPath, env.GetProcessedContentPath(null!));
    }

    [Fact]
    public void Request_TurnsAppPathsIntoAbsoluteUrisAndBack()
    {
        var request = new DefaultHttpContext().Request;
        request.Scheme = "https";
        request.Host = new HostString("example.com", 8080);
        Assert.Equal("https://example.com:8080/", request.GetAbsoluteUri());
        Assert.Equal("https://example.com:8080/media/a.png", request.CheckAndGetAbsoluteUri("~/media/a.png", ""));
        Assert.Equal("https://example.com:8080/app/media/a.png", request.CheckAndGetAbsoluteUri("~/media/a.png", "app"));
        Assert.Equal("~/media/a.png", request.CheckAndGetDynamicUri("https://example.com:8080/app/media/a.png", "app"));
        Assert.Equal("https://other.org/a.png", request.CheckAndGetDynamicUri("https://other.org/a.png"));
        Assert.Equal("http://localhost:5000/", request.GetAbsoluteUri("http", "localhost", 5000));
        Assert.Equal("http://example.com:81/app/a", request.CheckAndGetAbsoluteUri("~/a", "app", "http", null, 81));
    }

    [Fact]
    public async Task Session_KeepsObjectsAsJson()
    {
        var cache = new MemoryDistributedCache(Options.Create(new MemoryDistributedCacheOptions()));
        ISession Open(bool isNew) => new DistributedSession(cache, "session-1", TimeSpan.FromMinutes(5),
            TimeSpan.FromSeconds(5), () => true, NullLoggerFactory.Instance, isNew);
        var session = Open(true);
        session.SetObjectAsJson("cart", new Product { Name = "Kiwi", Price = 7 });
        await session.CommitAsync();

        var reopened = Open(false);
        await reopened.LoadAsync();
        var cart = reopened.GetObjectFromJson<Product>("cart")!;
        Assert.Equal(("Kiwi", 7), (cart.Name, cart.Price));
        Assert.Null(reopened.GetObjectFromJson<Product>("missing"));
        Assert.Equal(0, reopened.GetObjectFromJson<int>("missing"));
    }

    [Fact]
    public void ToCase_ConvertsAndAutoDetects()
    {
        Assert.Equal("helloBigWorld", "Hello big world".ToCase(TextCase.CamelCase));
        Assert.Equal("HelloBigWorld", "hello_big_world".ToCase(TextCase.PascalCase));
        Assert.Equal("hello_big_world", "helloBigWorld".ToCase(TextCase.SnakeCase));
        Assert.Equal("HELLO_BIG_WORLD", "hello-big-world".ToCase(TextCase.ScreamingSnakeCase));
        Assert.Equal("hello-big-world", "HelloBigWorld".ToCase(TextCase.KebabCase));
        Assert.Equal("Hello Big World", "hello big world".ToCase(TextCase.TitleCase));
        Assert.Equal("Hello big world", "HELLO_BIG_WORLD".ToCase(TextCase.SentenceCase));
        Assert.Equal("HELLO_WORLD", "HELLO_WORLD".ToCase(TextCase.AutoDetect));
        Assert.Equal("hello_world", "Hello_World".ToCase(TextCase.AutoDetect));
        Assert.Equal("hello-world", "Hello-World".ToCase(TextCase.AutoDetect));
        Assert.Equal("helloWorld", "helloWorld".ToCase(TextCase.AutoDetect));
        Assert.Equal("Hello world", "hello WORLD".ToCase(TextCase.AutoDetect));
        Assert.Equal(("Some text", "someText", "SomeText"), ("some_text".ToSentenceCase(), "some_text".ToCamelCase(), "some_text".ToPascalCase()));
        Assert.Equal(" ", " ".ToCase(TextCase.CamelCase));
    }

    [Fact]
    public void ToFormattedString_FormatsEveryType()
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        try
        {
            Assert.Equal("1,234,567.89", 1234567.891m.ToFormattedString(NumberFormatType.Full));
            Assert.Equal("1.5K", 1500m.ToFormattedString(NumberFormatType.CompactK));
            Assert.Equal("2K", 2000m.ToFormattedString(NumberFormatType.CompactK));
            Assert.Equal("1.00K", 1000m.ToFormattedString(NumberFormatType.CompactK, "$", minDecimals: 2, maxDecimals: 2));
            Assert.Equal("1.50", 1.5m.ToFormattedString(NumberFormatType.CompactK, minDecimals: 2, maxDecimals: 3));
            Assert.Equal("999", 999m.ToFormattedString(NumberFormatType.CompactK));
            Assert.Equal("2.5M", 2_500_000m.ToFormattedString(NumberFormatType.CompactM));
            Assert.Equal("3B", 3e9m.ToFormattedString(NumberFormatType.CompactB));
            Assert.Equal("4T", 4e12m.ToFormattedString(NumberFormatType.CompactT));
            Assert.Equal("5Q", 5e15m.ToFormattedString(NumberFormatType.CompactQ));
            Assert.Equal("6QQ", 6e18m.ToFormattedString(NumberFormatType.CompactQQ));
            Assert.Equal("1.23K", 1234m.ToFormattedString());
            Assert.Equal("7.5QQ", 7.5e18m.ToFormattedString());
            Assert.Equal("-5,000", (-5000m).ToFormattedString());
            Assert.Equal("1.23E+003", 1234.5m.ToFormattedString(NumberFormatType.Scientific));
            Assert.Equal("$1,234.5", 1234.5m.ToFormattedString(NumberFormatType.Currency));
            Assert.Equal("EUR 1,234.50", 1234.5m.ToFormattedString(NumberFormatType.Currency, "EUR"));
            Assert.Equal("$1,234.50", 1234.5m.ToFormattedString(NumberFormatType.Currency, ""));
            Assert.Equal("$1.23K", 1234m.ToFormattedString(NumberFormatType.CurrencyCompact));
            Assert.Equal("EUR 1.23K", 1234m.ToFormattedString(NumberFormatType.CurrencyCompact, "EUR"));
            Assert.Equal("$123,456 (123.46K)", 123456m.ToFormattedString(NumberFormatType.CurrencyFullWithCompact));
            Assert.Equal("$123,456 K", 123456m.ToFormattedString(NumberFormatType.CurrencyFullWithSuffix));
            Assert.Equal("$500", 500m.ToFormattedString(NumberFormatType.CurrencyFullWithSuffix));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
