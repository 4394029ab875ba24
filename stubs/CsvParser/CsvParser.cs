// Replacement of Ideafixxxer.CsvParser: Parse gives every row of a CSV text (the header too) as
// string[][], each field as text, empty fields kept. The parsing is handed on to CsvHelper.
using System.Collections.Generic;
using System.Globalization;
using CsvHelper;

namespace Ideafixxxer.CsvParser
{
    public class CsvParser
    {
        // Comma-separated, RFC 4180 quoting, no header handling, fields untrimmed; blank lines are
        // skipped, and a stray quote inside an unquoted field is kept as written.
        public string[][] Parse(string csvData)
        {
            List<string[]> rows = new List<string[]>();
            if (string.IsNullOrEmpty(csvData)) return rows.ToArray();
            CsvReaderOptions options = new CsvReaderOptions
            {
                Separator = ',',
                HasHeader = false,
                TrimWhitespace = false,
                SkipEmptyLines = true,
                MalformedData = CsvMalformedDataHandling.Recover,
                FormatProvider = CultureInfo.InvariantCulture
            };
            using (CsvReader reader = CsvReader.FromText(csvData.TrimStart('\uFEFF'), options))
            {
                while (reader.Read())
                {
                    string[] row = new string[reader.FieldCount];
                    for (int n = 0; n < row.Length; n++) row[n] = reader.GetString(n);
                    rows.Add(row);
                }
            }
            return rows.ToArray();
        }
    }
}
