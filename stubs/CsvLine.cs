// A small stand-in written for this project for the `Csv` NuGet package's line class,
// which is not served here. Only what the project uses.
using System.Collections.Generic;

namespace Csv
{
    /// <summary>
    /// The fields of one line with the header's column numbers.
    /// </summary>
    internal class CsvLine : ICsvLine
    {
        private readonly Dictionary<string, int> headers;
        private readonly List<string> fields;

        public CsvLine(Dictionary<string, int> headers, List<string> fields)
        {
            this.headers = headers;
            this.fields = fields;
        }

        public string this[string name]
        {
            get { return fields[headers[name]]; }
        }
    }
}
