/*
 * Deserializes JSON from a stream into T with Newtonsoft.Json, using default settings unless
 * others are passed; a null stream throws.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace Landalia.ControllerFiles
{
    internal static class StreamExtension
    {
        internal static T Deserialize<T>(this Stream stream) => stream.Deserialize<T>(new JsonSerializerSettings());

        internal static T Deserialize<T>(this Stream stream, JsonSerializerSettings settings)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // Disposing the reader also closes the caller's stream, so the stream is used up by
            // this call.
            using (StreamReader streamReader = new StreamReader(stream))
            {
                using (JsonTextReader jsonReader = new JsonTextReader(streamReader))
                {
                    return JsonSerializer.Create(settings).Deserialize<T>(jsonReader);
                }
            }
        }
    }
}
