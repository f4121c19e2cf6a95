using RalraTra.Common.Identity;

namespace RalraTra.Common.Tests;

public class IdentityTests
{
    static readonly ModuleClaimModel Profile = new("user_profile", "view", "Export_All");
    static ModuleClaimModel Orders() => new(new ModuleClaimOptions { ModuleName = "Orders", AppCode = "shop", UseDefaultPermissions = true, Permissions = new[] { "approve" } });

    [Fact]
    public void ModuleClaims_BuiltFromNameOrOptions()
    {
        Assert.Equal(("User profile", "userprofile"), (Profile.ModuleName, Profile.ModuleNameValue));
        Assert.Equal(new[] { "View", "Export all" }, Profile.ClaimsList!.Select(c => c!.Name));
        Assert.Equal(new[] { "userprofile.view", "userprofile.export_all" }, Profile.ClaimsList!.Select(c => c!.Value));
        Assert.Null(Profile.AppName);

        var orders = Orders();
        Assert.Equal(new[] { "view", "create", "edit", "delete", "approve" }, orders.Permissions);
        Assert.Equal("orders.approve", orders.ClaimsList![4]!.Value);
        Assert.Equal("Shop", orders.AppName);
        Assert.Empty(new ModuleClaimModel(new ModuleClaimOptions { ModuleName = "Orders" }).ClaimsList!);
        Assert.Throws<ArgumentNullException>(() => new ModuleClaimModel(new ModuleClaimOptions()));
        Assert.Throws<ArgumentNullException>(() => new ModuleClaimModel((ModuleClaimOptions)null!));
    }

    [Fact]
    public void ClaimPermissionBuilder_ListsAndWritesClaimsOfTheModulesSetNow()
    {
        var orders = Orders();
        ClaimPermissionBuilder.SetModuleClaims(Profile, orders);
        Assert.Equal(new[] { Profile, orders }, ClaimPermissionBuilder.GetModuleClaimsList());
        var claims = ClaimPermissionBuilder.GetClaimsList();
        Assert.Equal(7, claims.Count);
        Assert.Equal(claims, ClaimPermissionBuilder.GetClaimsList());

        var root = Directory.CreateTempSubdirectory().FullName;
        var identity = Directory.CreateDirectory(Path.Combine(root, "MyApp", "Identity")).FullName;
        var keysFile = Path.Combine(identity, "AccountClaimKeys.cs");
        var current = Environment.CurrentDirectory;
        Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(root, "host")).FullName;
        try
        {
            ClaimPermissionBuilder.GenerateOrUpdateClaimKeys("MyApp");
            var text = File.ReadAllText(keysFile);
            Assert.StartsWith("namespace MyApp.Identity;", text);
            Assert.Contains("public const string USERPROFILE_EXPORT_ALL = \"userprofile.export_all\";", text);
            Assert.Contains("public const string ORDERS_APPROVE = \"orders.approve\";", text);
            Assert.Equal(7, text.Split("public const string").Length - 1);

            ClaimPermissionBuilder.SetModuleClaims(Profile);
            Assert.Equal(new[] { "userprofile.view", "userprofile.export_all" }, ClaimPermissionBuilder.GetClaimsList());
            ClaimPermissionBuilder.GenerateOrUpdateClaimKeys("myapp");
            Assert.Equal(2, File.ReadAllText(keysFile).Split("public const string").Length - 1);
            Assert.Throws<InvalidOperationException>(() => ClaimPermissionBuilder.GenerateOrUpdateClaimKeys("Missing"));
        }
        finally
        {
            Environment.CurrentDirectory = current;
        }
    }
}
