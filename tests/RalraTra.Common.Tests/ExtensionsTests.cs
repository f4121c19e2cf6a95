using RalraTra.Common.Extensions;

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
}
