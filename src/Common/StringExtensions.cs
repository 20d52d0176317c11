using System;
using System.Text;

namespace MiriNo.Common
{
    /// <summary>Replace helpers of the Remove and Replace rules, with a chosen comparison.</summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Replaces every match of oldValue, or only the first when replaceAll is false. An
        /// empty oldValue or no match keeps text.
        /// </summary>
        public static string ReplaceAllIgnoreCase(this string text, string oldValue, string newValue, StringComparison comparison, bool replaceAll = true)
        {
            if (string.IsNullOrEmpty(oldValue))
            {
                return text;
            }
            StringBuilder sb = new StringBuilder();
            int previous = 0;
            int index = text.IndexOf(oldValue, comparison);
            while (index >= 0)
            {
                sb.Append(text, previous, index - previous).Append(newValue);
                previous = index + oldValue.Length;
                if (!replaceAll)
                {
                    break;
                }
                index = text.IndexOf(oldValue, previous, comparison);
            }
            sb.Append(text, previous, text.Length - previous);
            return sb.ToString();
        }

        /// <summary>Replaces the last match of oldValue, or every match when replaceAll is true.</summary>
        public static string ReplacelastIgnoreCase(this string text, string oldValue, string newValue, StringComparison comparison, bool replaceAll)
        {
            if (replaceAll)
            {
                return text.ReplaceAllIgnoreCase(oldValue, newValue, comparison);
            }
            int index = string.IsNullOrEmpty(oldValue) ? -1 : text.LastIndexOf(oldValue, comparison);
            if (index < 0)
            {
                return text;
            }
            return text.Substring(0, index) + newValue + text.Substring(index + oldValue.Length);
        }
    }
}
