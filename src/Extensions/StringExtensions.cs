using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace RalraTra.Common.Extensions
{
    public static class StringExtensions
    {
        public enum TextCase
        {
            AutoDetect,     // Mặc định (tự động nhận diện)
            CamelCase,      // camelCase
            PascalCase,     // PascalCase
            SnakeCase,      // snake_case
            ScreamingSnakeCase, // SCREAMING_SNAKE_CASE
            KebabCase,      // kebab-case
            TitleCase,      // Title Case
            SentenceCase    // Sentence case
        }

        /// <summary>
        /// Convert a string to the specified text case
        /// </summary>
        /// <param name="str">Input string</param>
        /// <param name="textCase">Target text case (AutoDetect for automatic)</param>
        /// <returns>Converted string</returns>
        public static string ToCase(this string str, TextCase textCase)
        {
            // Null, empty and whitespace input comes back unchanged.
            if (string.IsNullOrWhiteSpace(str))
                return str;

            // Auto-detect case if needed
            if (textCase == TextCase.AutoDetect)
            {
                // Checked first because any underscore would otherwise match SnakeCase; an
                // all-underscore string also counts.
                if (str.All(c => char.IsUpper(c) || c == '_'))
                    textCase = TextCase.ScreamingSnakeCase;
                else if (str.Contains("_"))
                    textCase = TextCase.SnakeCase;
                else if (str.Contains("-"))
                    textCase = TextCase.KebabCase;
                else if (Regex.IsMatch(str, "[a-z][A-Z]"))
                    textCase = char.IsUpper(str[0]) ? TextCase.PascalCase : TextCase.CamelCase;
                else
                    textCase = TextCase.SentenceCase;
            }

            // Split words (handles multiple delimiters and existing cases)
            var words = Regex.Replace(str, "([a-z])([A-Z])", "$1 $2") // Split camelCase
                            .Replace("_", " ")
                            .Replace("-", " ")
                            .Split([' '], StringSplitOptions.RemoveEmptyEntries)
                            .Select(w => w.ToLowerInvariant())
                            .ToArray();

            // Helper function to capitalize first letter
            static string Capitalize(string word) =>
                string.IsNullOrEmpty(word) ? word : char.ToUpperInvariant(word[0]) + word[1..];

            // Convert to target case
            return textCase switch
            {
                TextCase.CamelCase => words.FirstOrDefault() + string.Concat(words.Skip(1).Select(Capitalize)),
                TextCase.PascalCase => string.Concat(words.Select(Capitalize)),
                TextCase.SnakeCase => string.Join("_", words),
                TextCase.ScreamingSnakeCase => string.Join("_", words).ToUpperInvariant(),
                TextCase.KebabCase => string.Join("-", words),
                TextCase.TitleCase => string.Join(" ", words.Select(Capitalize)),
                TextCase.SentenceCase => string.Join(" ", words.Skip(1).Prepend(Capitalize(words.FirstOrDefault() ?? ""))),
                _ => str
            };
        }

        // Additional convenience methods
        public static string ToSentenceCase(this string str) => str.ToCase(TextCase.SentenceCase);
        public static string ToCamelCase(this string str) => str.ToCase(TextCase.CamelCase);
        public static string ToPascalCase(this string str) => str.ToCase(TextCase.PascalCase);

    }
}
