using System.ComponentModel.DataAnnotations;
using RalraTra.Common.Extensions;
using RalraTra.Common.Paging;
using RalraTra.Common.Paging.Attributes;

namespace RalraTra.Common.Tests;

public class Product
{
    public string Name { get; set; } = "";
    public string Color { get; set; } = "";
    public int Price { get; set; }
}

public class ProductModel
{
    [SearchableContains, Sortable(Default = true)]
    public string Name { get; set; } = "";
    [Searchable, Sortable]
    public string Color { get; set; } = "";
    [SearchableDecimal, Sortable]
    public int Price { get; set; }
    public string Secret { get; set; } = "";
}

public class PagingTests
{
    static IQueryable<Product> Products() => new[]
    {
        new Product { Name = "Banana", Color = "yellow", Price = 150 },
        new Product { Name = "Apple", Color = "red", Price = 300 },
        new Product { Name = "Pineapple", Color = "yellow", Price = 450 },
        new Product { Name = "Cherry", Color = "red", Price = 900 },
    }.AsQueryable();

    static string[] Search(params string[] terms) =>
        new SearchOptions<Product, ProductModel> { Search = terms }.Apply(Products()).Select(p => p.Name).ToArray();

    static string[] Sort(params string[]? terms) =>
        new SortOptions<Product, ProductModel> { OrderBy = terms }.Apply(Products()).Select(p => p.Name).ToArray();

    [Fact]
    public void Search_FiltersByDeclaredTerms()
    {
        Assert.Equal(new[] { "Apple", "Cherry" }, Search("color eq red"));
        Assert.Equal(new[] { "Apple", "Pineapple" }, Search("NAME contains aPp"));
        Assert.Equal(new[] { "Pineapple" }, Search("price gt 3", "price lt 5.5"));
        Assert.Equal(new[] { "Apple" }, Search("price eq 3", "color eq red"));
    }

    [Fact]
    public void Search_ValidateReportsUndeclaredAndMalformedTerms()
    {
        var options = new SearchOptions<Product, ProductModel> { Search = new[] { "secret eq x", "color eq red", "price" } };
        var errors = options.Validate(new ValidationContext(options)).Select(e => e.ErrorMessage).ToArray();
        Assert.Equal(new[] { "Invalid search term 'secret'", "Invalid search term 'price'" }, errors);
        Assert.Equal(new[] { "Apple", "Cherry" }, options.Apply(Products()).Select(p => p.Name));
    }

    [Fact]
    public void Search_BadOperatorOrValueThrows()
    {
        Assert.Throws<ArgumentException>(() => Search("color gt red"));
        Assert.Throws<ArgumentException>(() => Search("price gt abc"));
        Assert.Throws<ArgumentException>(() => Search("name eq Apple"));
    }

    [Fact]
    public void Sort_OrdersByTermsOrModelDefault()
    {
        Assert.Equal(new[] { "Banana", "Apple", "Pineapple", "Cherry" }, Sort("price"));
        Assert.Equal(new[] { "Cherry", "Pineapple", "Apple", "Banana" }, Sort("Price DESC"));
        Assert.Equal(new[] { "Cherry", "Apple", "Pineapple", "Banana" }, Sort("color", "price desc"));
        Assert.Equal(new[] { "Apple", "Banana", "Cherry", "Pineapple" }, Sort("secret"));
        Assert.Equal(new[] { "Apple", "Banana", "Cherry", "Pineapple" }, Sort(null));
    }

    [Fact]
    public void Sort_ValidateReportsUndeclaredTerms()
    {
        var options = new SortOptions<Product, ProductModel> { OrderBy = new[] { "price desc", "secret" } };
        var errors = options.Validate(new ValidationContext(options)).Select(e => e.ErrorMessage);
        Assert.Equal(new[] { "Invalid sort term 'secret'" }, errors);
    }

    [Fact]
    public void Pagination_SkipsAndTakes()
    {
        var page = Products().ApplyPagination(new PagingOptions { Offset = 1, Limit = 2 }).Select(p => p.Name);
        Assert.Equal(new[] { "Apple", "Pineapple" }, page);
        Assert.Equal(4, Products().ApplyPagination(null!).Count());
    }

    [Fact]
    public void PagingOptions_RangeChecks()
    {
        static bool Valid(PagingOptions o) => Validator.TryValidateObject(o, new ValidationContext(o), null, true);
        Assert.True(Valid(new PagingOptions()));
        Assert.True(Valid(new PagingOptions { Offset = 0, Limit = 100 }));
        Assert.False(Valid(new PagingOptions { Offset = -1 }));
        Assert.False(Valid(new PagingOptions { Limit = 0 }));
        Assert.False(Valid(new PagingOptions { Limit = 101 }));
    }

    [Fact]
    public void QueryFields_CopiesOnlyNamedFields()
    {
        var copy = QueryExtensions.QueryFields<Product>("Name, Price")(new Product { Name = "Kiwi", Color = "green", Price = 7 });
        Assert.Equal(("Kiwi", "", 7), (copy.Name, copy.Color, copy.Price));
        Assert.Equal("green", QueryExtensions.QueryFields<Product>()(new Product { Color = "green" }).Color);
        Assert.Equal("ab", QueryExtensions.QueryFields<Label>()(new Label { Name = "ab" }).Name);
    }

    public class Label
    {
        public string Name { get; set; } = "";
        public int Length => Name.Length;
        public char this[int i] => Name[i];
    }

    public class NameOnly { public string? Name { get; set; } }

    [Fact]
    public void SelectFields_DropsNamesTheResultLacks()
    {
        var rows = Products().SelectFields<NameOnly>(new[] { "Name", "Price" }).ToList();
        Assert.Equal("Banana", rows[0].Name);
        Assert.Equal(4, rows.Count);
    }
}
