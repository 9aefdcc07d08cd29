using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace NCLibrary
{
    /// <summary>
    /// Shared helpers: random numbers drawn from Well512, enum parsing, and the binary form the
    /// saves keep (as Base64) in PlayerPrefs.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// Returns min to max, both included, so Rand(0, 1) is a coin flip.
        /// </summary>
        public static int Rand(int min, int max)
        {
            return (int)Well512.Next(min, max + 1);
        }

        /// <summary>
        /// Returns a value between a and b; a may be larger than b.
        /// </summary>
        public static float RandFloat(float a, float b)
        {
            return a + (b - a) * (float)(Well512.Next() / 4294967296.0);
        }

        public static T Parse<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }

        public static MemoryStream SerializeToStream(object o)
        {
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, o);
            return stream;
        }

        public static object DeserializeFromStream(Stream stream)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            return formatter.Deserialize(stream);
        }
    }
}
