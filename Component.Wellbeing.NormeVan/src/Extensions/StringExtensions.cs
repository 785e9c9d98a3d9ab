using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Component.Wellbeing.NormeVan.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Whether the text parses as a number in the UI culture, as the height and weight
        /// settings parse their fields; null, empty and whitespace do not.
        /// </summary>
        public static bool IsNumber(this string input) =>
            double.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentUICulture, out _);

        /// <summary>
        /// This mirrors the C# implementation of String.Format
        /// https://referencesource.microsoft.com/#mscorlib/system/string.cs,5093
        /// Example usage: 
        ///     string test = "1,2,3";
        ///     var value = test.ParseExact("{0},{1},{2}");
        /// </summary>
        public static string[] ParseExact(this string data, string stringFormat)
        {
            if (string.IsNullOrWhiteSpace(data) || string.IsNullOrWhiteSpace(stringFormat))
            {
                // Empty or whitespace input yields an empty array instead of throwing.
                return new string[0];
            }

            return GetCollectionOfRegexMatches(CreateRegexFromatFromStringFormat(stringFormat), data);
        }

        private static RegexFormat CreateRegexFromatFromStringFormat(string stringFormat)
        {
            //We specify new capture group names based on the indicies already in the string.
            //If we don't do this, then we run the risk of getting get out of order indicies
            var regexMatch = Regex.Escape(stringFormat).Replace(@"\{", "{");

            var tokenIndex = 0;
            var hasMoreTokens = true;
            // Tokens are replaced in ascending order from {0}, stopping at the first missing
            // index; with "{0},{2}" only {0} becomes a group and "{2}" stays literal text.
            while (hasMoreTokens)
            {
                var currentToken = string.Format(null, "{{{0}}}", tokenIndex);
                if (!string.IsNullOrWhiteSpace(regexMatch) && regexMatch.Contains(currentToken))
                {
                    // Each group is named by its index so results come back in index order
                    // regardless of where tokens sit in the format; the greedy ".*" means an
                    // earlier group takes as much text as it can.
                    regexMatch = regexMatch.Replace(currentToken,
                        string.Format(null, @"(?'group{0}'.*)", tokenIndex));
                    tokenIndex++;
                }
                else
                {
                    hasMoreTokens = false;
                }
            }

            return new RegexFormat(regexMatch, tokenIndex);
        }

        private static string[] GetCollectionOfRegexMatches(RegexFormat format, string data)
        {
            var regexMatch = new Regex(format.Value, RegexOptions.None);
            var match = regexMatch.Match(data);

            // Match.Groups always includes group 0 for the whole match, hence the minus one.
            if (format.TokenCount != match.Groups.Count - 1)
            {
                throw new ArgumentException("Provided data and format do not match.");
            }

            var matchCollection = new string[format.TokenCount];

            for (var i = 0; i < format.TokenCount; i++)
            {
                var groupName = string.Format(null, "group{0}", i);
                matchCollection[i] = match.Groups[groupName].Value;
            }

            return matchCollection;
        }

        public struct RegexFormat : IEquatable<RegexFormat>
        {
            public string Value { get; }

            public int TokenCount { get; }

            public RegexFormat(string format, int tokenCount)
            {
                Value = format;
                TokenCount = tokenCount;
            }

            public bool Equals(RegexFormat other)
            {
                return Value == other.Value && TokenCount == other.TokenCount;
            }
        }
    }
}
