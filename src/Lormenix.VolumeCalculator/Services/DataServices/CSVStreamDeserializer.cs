/*
 * Reads UTF-8 CSV from a stream into a list of T with CsvHelper, using the invariant culture so
 * numbers parse the same on every device.
 */
using CsvHelper;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public class CSVStreamDeserializer : IStreamDeserializer
    {
        public List<T> DeserializeList<T>(Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture))
            {
                // GetRecords is lazy, so ToList reads every record before the readers are
                // disposed.
                return csv.GetRecords<T>().ToList();
            }
        }
    }
}
