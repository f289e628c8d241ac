/*
 * Reads a list of T from a stream; CommonModule binds the CSV reader.
 */
using System.Collections.Generic;
using System.IO;

namespace Lormenix.VolumeCalculator.Services.DataServices
{
    public interface IStreamDeserializer
    {
        List<T> DeserializeList<T>(Stream stream);
    }
}
