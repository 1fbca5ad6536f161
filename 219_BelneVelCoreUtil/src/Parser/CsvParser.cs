/*
 * Splits text from a reader into records of string fields, tracking quote state so a quoted field
 * may span physical lines. Parse and the tail of ParseHeadAndTail read lazily from the same
 * reader. That reader must stay open and unread elsewhere until enumeration ends. Enumerating
 * twice continues from where the reader stands.
 */
namespace BelneVel.CoreUtil.Parser
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Reads delimiter-separated text: a field in quote characters may hold delimiters, line breaks
    /// and doubled quote characters (one literal quote). Empty lines are skipped.
    /// </summary>
    public static class CsvParser
    {
        /// <summary>All records of the reader, read lazily.</summary>
        public static IEnumerable<IList<string>> Parse(TextReader reader, char delimiter, char quote)
        {
            IList<string> record;
            while ((record = ReadRecord(reader, delimiter, quote)) != null)
            {
                yield return record;
            }
        }

        /// <summary>The first record as the header, the rest (read lazily) as the tail.</summary>
        public static CsvHeadAndTail ParseHeadAndTail(TextReader reader, char delimiter, char quote)
        {
            // The header is read at once; empty input gives an empty header and an empty tail.
            IList<string> header = ReadRecord(reader, delimiter, quote) ?? new List<string>();
            return new CsvHeadAndTail(header, Parse(reader, delimiter, quote));
        }

        private static IList<string> ReadRecord(TextReader reader, char delimiter, char quote)
        {
            string line;
            // Empty lines are skipped only between records; inside a quoted field they survive as
            // line breaks.
            do
            {
                line = reader.ReadLine();
                if (line == null)
                {
                    return null;
                }
            }
            while (line.Length == 0);

            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            int i = 0;
            while (true)
            {
                if (i == line.Length)
                {
                    if (!quoted)
                    {
                        break;
                    }

                    // a quoted field goes on in the next line
                    line = reader.ReadLine();
                    if (line == null)
                    {
                        // Input that ends inside quotes keeps the field read so far.
                        break;
                    }

                    // A physical line break inside quotes always becomes a single '\n', whatever
                    // the source used.
                    field.Append('\n');
                    i = 0;
                    continue;
                }

                char c = line[i++];
                if (quoted)
                {
                    if (c != quote)
                    {
                        field.Append(c);
                    }
                    else if (i < line.Length && line[i] == quote)
                    {
                        // A doubled quote inside quotes yields one literal quote: the line
                        // a,"b,""c""",d gives the fields a, b,"c" and d.
                        field.Append(quote);
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == quote)
                {
                    // A quote anywhere in unquoted text starts quoting, so ab"c,d" is the single
                    // field abc,d.
                    quoted = true;
                }
                else if (c == delimiter)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }

            // The last field is always added, so a trailing delimiter yields an empty final field.
            fields.Add(field.ToString());
            return fields;
        }
    }
}
