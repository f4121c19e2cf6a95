using RalraTra.Common.Helpers;

namespace RalraTra.Common.Tests;

public class HelpersTests
{
    public class TsSample
    {
        public const string KIND = "sample";
        public string? Title { get; set; }
        public bool Active { get; set; }
        public DateTime Created { get; set; }
        public int? Count { get; set; }
        public List<int>? Ids { get; set; }
        public ICollection<string>? Tags { get; set; }
        public Product? Item { get; set; }
    }

    public class TsDerived : TsSample
    {
        public decimal Total { get; set; }
    }

    [Fact]
    public void CsToTs_WritesClassesWithTypesAndConstants()
    {
        Assert.Equal("export class TsSample {\n    public title: string;\n    public active: boolean;\n    public created: Date;\n"
            + "    public count?: number;\n    public ids?: number[];\n    public tags?: string[];\n    public item: Product;\n    public static KIND = 'sample';\n}",
            CsToTsConverter.ConvertClass(typeof(TsSample), includeConstants: true));
        Assert.DoesNotContain("KIND", CsToTsConverter.ConvertClass(typeof(TsSample)));
        Assert.Equal("export class TsDerived extends TsSample {\n    public total: number;\n}\nexport class Product {\n"
            + "    public name: string;\n    public color: string;\n    public price: number;\n}\n",
            CsToTsConverter.ConvertClasses(typeof(TsDerived), typeof(Product)));
    }

    [Fact]
    public void ObjectHelpers_SetAndGetByName()
    {
        var product = new Product();
        ObjectHelpers.SetPropertyValueIfExists(product, "Name", "Kiwi");
        ObjectHelpers.SetPropertyValueIfExists(product, "Missing", "x");
        Assert.Equal("Kiwi", ObjectHelpers.GetPropertyValueIfExists<Product, string>(product, "Name"));
        Assert.Null(ObjectHelpers.GetPropertyValueIfExists<Product, string>(product, "Missing"));
        Assert.Equal(0, ObjectHelpers.GetPropertyValueIfExists<Product, int>(product, "Name"));
    }
}
