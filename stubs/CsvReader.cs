// A small stand-in written for this project for the `Csv` NuGet package's reader, which is not
// served here. Only what the project uses.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Csv
{
    /// <summary>
    /// Reads comma-separated text whose first line is the header.
    /// </summary>
    public static class CsvReader
    {
        /// <summary>
        /// Reads the whole stream as UTF-8 (a byte order mark picks the encoding) and returns one
        /// line per non-empty record after the header. A field in double quotes may hold commas,
        /// line breaks and doubled quotes ("").
        /// </summary>
        public static IEnumerable<ICsvLine> ReadFromStream(Stream stream)
        {
            string text;
            using (var reader = new StreamReader(stream, Encoding.UTF8, true))
            {
                text = reader.ReadToEnd();
            }
            var lines = new List<ICsvLine>();
            Dictionary<string, int> headers = null;
            foreach (List<string> record in ParseRecords(text))
            {
                if (headers == null)
                {
                    headers = new Dictionary<string, int>();
                    for (int i = 0; i < record.Count; i++)
                    {
                        headers.Add(record[i], i);
                    }
                }
                else
                {
                    lines.Add(new CsvLine(headers, record));
                }
            }
            return lines;
        }

        /// <summary>
        /// Splits the text into records of fields, leaving out empty lines.
        /// </summary>
        private static List<List<string>> ParseRecords(string text)
        {
            var records = new List<List<string>>();
            var record = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            void EndRecord()
            {
                record.Add(field.ToString());
                field.Clear();
                if (record.Count > 1 || record[0].Length > 0) records.Add(record);
                record = new List<string>();
            }
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    record.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\r' || c == '\n')
                {
                    // CRLF is one line break
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    EndRecord();
                }
                else
                {
                    field.Append(c);
                }
            }
            EndRecord();
            return records;
        }
    }
}
