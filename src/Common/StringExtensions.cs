using System;
using System.Text;

namespace MiriNo.Common
{
    /// <summary>Replace helpers of the Remove and Replace rules, with a chosen comparison.</summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Replaces every match of oldValue, or only the first when replaceAll is false. An
        /// empty oldValue or no match keeps str.
        /// </summary>
        public static string ReplaceAllIgnoreCase(this string str, string oldValue, string newValue, StringComparison comparison, bool replaceAll = true)
        {
            if (string.IsNullOrEmpty(oldValue))
            {
                return str;
            }
            StringBuilder sb = new StringBuilder();
            int previous = 0;
            int index = str.IndexOf(oldValue, comparison);
            while (index >= 0)
            {
                sb.Append(str, previous, index - previous).Append(newValue);
                previous = index + oldValue.Length;
                if (!replaceAll)
                {
                    break;
                }
                index = str.IndexOf(oldValue, previous, comparison);
            }
            sb.Append(str, previous, str.Length - previous);
            return sb.ToString();
        }

        /// <summary>Replaces the last match of oldValue, or every match when replaceAll is true.</summary>
        public static string ReplacelastIgnoreCase(this string str, string oldValue, string newValue, StringComparison comparison, bool replaceAll)
        {
            if (replaceAll)
            {
                return str.ReplaceAllIgnoreCase(oldValue, newValue, comparison);
            }
            int index = string.IsNullOrEmpty(oldValue) ? -1 : str.LastIndexOf(oldValue, comparison);
            if (index < 0)
            {
                return str;
            }
            return str.Substring(0, index) + newValue + str.Substring(index + oldValue.Length);
        }
    }
}
