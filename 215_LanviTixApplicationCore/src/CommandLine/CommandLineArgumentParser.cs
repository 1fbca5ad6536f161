/*
 * Breaks a raw command line into words, honouring double quotes, then keeps only words that start
 * with '-' or '/' and splits each into a name and a value at the first '='. ParseArguments runs
 * Split first and works on its word list. Each argument keeps its position in that list as Index,
 * so skipped words still count.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LanviTix.ApplicationCore.CommandLine
{
    /// <summary>
    /// Splits a command line into named arguments such as "-nowov", "/filter=abc" or "--logFile=a.log".
    /// </summary>
    public class CommandLineArgumentParser
    {
        /// <summary>
        /// Returns the named arguments by name; the program path and other words without a leading
        /// '-' or '/' are skipped, and a later argument of the same name replaces an earlier one.
        /// </summary>
        public IDictionary<string, CommandLineArgument> ParseArguments(string commandLine, bool caseSensitive)
        {
            // The comparer decides whether "-Log" and "-log" are one name; when they are, the
            // later one replaces the earlier one.
            var result = new Dictionary<string, CommandLineArgument>(caseSensitive ? StringComparer.InvariantCulture : StringComparer.InvariantCultureIgnoreCase);
            var words = Split(commandLine ?? string.Empty);
            for (int index = 0; index < words.Count; index++)
            {
                string word = words[index];
                string name = word.TrimStart('-', '/');
                // A word without a leading '-' or '/' keeps its length and is skipped. A word made
                // only of dashes or slashes, such as "--", leaves an empty name and is skipped
                // too.
                if (name.Length == word.Length || name.Length == 0)
                {
                    continue;
                }

                string value = string.Empty;
                // Only the first '=' splits: "/filter=a=b" gives name "filter" and value "a=b".
                // Without '=' the value stays empty, never null.
                int separator = name.IndexOf('=');
                if (separator >= 0)
                {
                    value = name.Substring(separator + 1);
                    name = name.Substring(0, separator);
                }

                result[name] = new CommandLineArgument { OriginalString = word, Index = index, Name = name, Value = value };
            }

            return result;
        }

        private static List<string> Split(string commandLine)
        {
            var words = new List<string>();
            var current = new StringBuilder();
            bool quoted = false;
            bool inWord = false;
            foreach (char c in commandLine)
            {
                // Quote characters only toggle quoting and are dropped, so -x="a b" becomes the
                // single word -x=a b. A bare pair "" still marks a word, which makes an empty
                // word.
                if (c == '"')
                {
                    quoted = !quoted;
                    inWord = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    // Runs of whitespace outside quotes end at most one word, so repeated spaces
                    // give no empty words.
                    if (inWord)
                    {
                        words.Add(current.ToString());
                        current.Clear();
                        inWord = false;
                    }
                }
                else
                {
                    current.Append(c);
                    inWord = true;
                }
            }

            // Flushes the last word, including one left open by an unmatched quote.
            if (inWord)
            {
                words.Add(current.ToString());
            }

            return words;
        }
    }
}
