/*
 * Formats decimals as plain grouped numbers, as compact numbers with a K, M, B, T, Q or QQ suffix
 * after dividing by a power of 1,000, in scientific notation, or as currency. ToFormattedString
 * switches on NumberFormatType: compact and Auto results go through FormatNumber, currency results
 * through FormatCurrency, and the mixed currency types combine an Auto result with a prefix or a
 * full amount. Every threshold test is num >= unit, so negative numbers never get a suffix; -5000
 * under Auto gives "-5,000".
 */
using System;
using System.Globalization;
using System.Linq;

namespace RalraTra.Common.Extensions;

public static class NumberFormatExtensions
{
    public enum NumberFormatType
    {
        Auto,          // Tự động chọn prefix phù hợp
        Full,          // Không prefix
        CompactK,      // K
        CompactM,      // M
        CompactB,      // B
        CompactT,      // T
        CompactQ,      // Q
        CompactQQ,     // QQ
        Scientific,    // Dạng khoa học (1.23E+015)
        Currency,      // Dạng tiền tệ ($1,234.56)
        CurrencyCompact, // Compact + tiền tệ ($1.23K)
        CurrencyFullWithCompact, // Cả số đầy đủ và compact ($123,456 (123.4K))
        CurrencyFullWithSuffix, // Số đầy đủ + hậu tố (123,456 QQ)
    }

    /// <summary>
    /// minDecimals and maxDecimals bound the fractional digits in FormatNumber. Full, Scientific,
    /// and currency built from a C format use only maxDecimals. currencySymbolOrCode matters only
    /// to the currency types.
    /// </summary>
    public static string ToFormattedString(this decimal num,
        NumberFormatType formatType = NumberFormatType.Auto,
        string currencySymbolOrCode = "$",
        int minDecimals = 0,
        int maxDecimals = 2)
    {
        switch (formatType)
        {
            case NumberFormatType.Full:
                // The N format pads to exactly maxDecimals using the current culture; in en-US,
                // 1234.5 gives "1,234.50".
                return num.ToString($"N{maxDecimals}");

            case NumberFormatType.CompactK:
                // Each fixed compact type always divides by its own unit, even for larger numbers.
                // CompactK turns 1500 into "1.5K" and 2,500,000 into "2,500K", while 999 stays
                // "999".
                return num >= 1_000 ?
                    FormatNumber(num / 1_000, minDecimals, maxDecimals) + "K" :
                    FormatNumber(num, minDecimals, maxDecimals);

            case NumberFormatType.CompactM:
                return num >= 1_000_000 ?
                    FormatNumber(num / 1_000_000, minDecimals, maxDecimals) + "M" :
                    FormatNumber(num, minDecimals, maxDecimals);

            case NumberFormatType.CompactB:
                return num >= 1_000_000_000 ?
                    FormatNumber(num / 1_000_000_000, minDecimals, maxDecimals) + "B" :
                    FormatNumber(num, minDecimals, maxDecimals);

            case NumberFormatType.CompactT:
                return num >= 1_000_000_000_000 ?
                    FormatNumber(num / 1_000_000_000_000, minDecimals, maxDecimals) + "T" :
                    FormatNumber(num, minDecimals, maxDecimals);

            case NumberFormatType.CompactQ:
                return num >= 1_000_000_000_000_000 ?
                    FormatNumber(num / 1_000_000_000_000_000, minDecimals, maxDecimals) + "Q" :
                    FormatNumber(num, minDecimals, maxDecimals);

            case NumberFormatType.CompactQQ:
                return num >= 1_000_000_000_000_000_000 ?
                    FormatNumber(num / 1_000_000_000_000_000_000, minDecimals, maxDecimals) + "QQ" :
                    FormatNumber(num, minDecimals, maxDecimals);

            case NumberFormatType.Scientific:
                // With maxDecimals 2, 1234 gives "1.23E+003".
                return num.ToString($"E{maxDecimals}");

            case NumberFormatType.Currency:
                return FormatCurrency(num, currencySymbolOrCode, minDecimals, maxDecimals);

            case NumberFormatType.CurrencyCompact:
                // Auto formatting comes first and the prefix is added after it: 1500 gives "$1.5K"
                // with "$" and "USD 1.5K" with "USD".
                return FormatCurrencyPrefixOnly(
                    ToFormattedString(num, NumberFormatType.Auto, currencySymbolOrCode, minDecimals, maxDecimals),
                    currencySymbolOrCode);

            case NumberFormatType.CurrencyFullWithCompact:
                // For 123456 with "$", FormatCurrency gives "$123,456" and Auto gives "123.46K",
                // so the result is "$123,456 (123.46K)".
                return FormatCurrency(num, currencySymbolOrCode, minDecimals, maxDecimals)
                    + " (" + ToFormattedString(num, NumberFormatType.Auto, currencySymbolOrCode, minDecimals, maxDecimals) + ")";

            case NumberFormatType.CurrencyFullWithSuffix:
                // Lấy hậu tố và quan trọng là trả về giá trị full
                string fullCurrencyValue = FormatCurrency(num, currencySymbolOrCode, minDecimals, maxDecimals);
                // The suffix only labels the magnitude and the amount is not divided, so 1500
                // gives "$1,500 K". Trim removes the trailing space when the number is below 1,000
                // and the suffix is empty.
                string suffix = GetSuffix(num);
                return $"{fullCurrencyValue} {suffix}".Trim();

            case NumberFormatType.Auto:
                return GetAutoFormatted(num, minDecimals, maxDecimals);

            default:
                // Reached only for values outside the enum, such as a cast integer.
                return num.ToString();
        }
    }

    private static string GetAutoFormatted(decimal num, int minDecimals, int maxDecimals)
    {
        // The largest unit is checked first, so each number gets the biggest unit it reaches;
        // 2,500,000 gives "2.5M".
        if (num >= 1_000_000_000_000_000_000)
            return FormatNumber(num / 1_000_000_000_000_000_000, minDecimals, maxDecimals) + "QQ";
        if (num >= 1_000_000_000_000_000)
            return FormatNumber(num / 1_000_000_000_000_000, minDecimals, maxDecimals) + "Q";
        if (num >= 1_000_000_000_000)
            return FormatNumber(num / 1_000_000_000_000, minDecimals, maxDecimals) + "T";
        if (num >= 1_000_000_000)
            return FormatNumber(num / 1_000_000_000, minDecimals, maxDecimals) + "B";
        if (num >= 1_000_000)
            return FormatNumber(num / 1_000_000, minDecimals, maxDecimals) + "M";
        if (num >= 1_000)
            return FormatNumber(num / 1_000, minDecimals, maxDecimals) + "K";
        return FormatNumber(num, minDecimals, maxDecimals);
    }

    private static string GetSuffix(decimal num)
    {
        // Uses the same thresholds as GetAutoFormatted, so the suffix always names the unit Auto
        // would pick.
        if (num >= 1_000_000_000_000_000_000)
            return "QQ";
        if (num >= 1_000_000_000_000_000)
            return "Q";
        if (num >= 1_000_000_000_000)
            return "T";
        if (num >= 1_000_000_000)
            return "B";
        if (num >= 1_000_000)
            return "M";
        if (num >= 1_000)
            return "K";
        return string.Empty; // Trả về chuỗi rỗng thay vì null
    }

    private static string FormatNumber(decimal value, int minDecimals, int maxDecimals)
    {
        // With maxDecimals 0 the N0 format rounds to a whole number with group separators. When
        // minDecimals is greater than maxDecimals, the Math.Max call below adds no optional
        // digits, so all minDecimals digits are kept; (3, 2) on 1.5 gives "1.500".
        if (maxDecimals <= 0)
            return value.ToString($"N{maxDecimals}");
        // At least minDecimals and at most maxDecimals digits: zeros past minDecimals, then a bare
        // separator, are trimmed; for example 1.50 at (0, 2) gives "1.5", 2.00 gives "2", and
        // 1.00 at (2, 2) stays "1.00".
        return value.ToString("#,0." + new string('0', minDecimals) + new string('#', Math.Max(0, maxDecimals - minDecimals)));
    }

    private static string FormatCurrency(decimal value, string symbolOrCode, int minDecimals, int maxDecimals)
    {
        // With no symbol, the current culture's currency format is used.
        if (string.IsNullOrEmpty(symbolOrCode))
            return value.ToString($"C{maxDecimals}", CultureInfo.CurrentCulture);

        // A three-letter code is formatted as en-US currency and its "$" is replaced by the code
        // and a space. With maxDecimals 2, 1234.5 with "EUR" becomes "$1,234.50" and then "EUR
        // 1,234.50". Any other symbol is put before FormatNumber's output, so "€" gives
        // "€1,234.5".
        if (symbolOrCode.Length == 3 && symbolOrCode.All(char.IsLetter))
        {
            return value.ToString($"C{maxDecimals}", new CultureInfo("en-US"))
                       .Replace("$", symbolOrCode + " ");
        }

        return symbolOrCode + FormatNumber(value, minDecimals, maxDecimals);
    }

    private static string FormatCurrencyPrefixOnly(string formattedNumber, string symbolOrCode)
    {
        // An empty symbol falls back to "$", whereas FormatCurrency uses the current culture's
        // symbol in that case.
        if (string.IsNullOrEmpty(symbolOrCode))
            return $"${formattedNumber}";

        if (symbolOrCode.Length == 3 && symbolOrCode.All(char.IsLetter))
        {
            return $"{symbolOrCode} {formattedNumber}";
        }

        return symbolOrCode + formattedNumber;
    }
}
