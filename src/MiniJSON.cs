/*
 * Parses JSON text with LitJson, then walks the resulting JsonData tree recursively, so callers
 * get plain collections and primitives with no LitJson types. Deserialize screens out null text
 * and parse errors, and ToPlain converts the tree one node per call.
 */
using System.Collections.Generic;
using LitJson;

namespace Calnotix.MiniJSON
{
    /// <summary>
    /// Reads JSON text into plain objects on top of LitJson: an object becomes
    /// Dictionary&lt;string, object&gt;, an array List&lt;object&gt;, and the values string, long,
    /// double, bool or null. Text that is not JSON gives null.
    /// </summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }

            try
            {
                // Malformed text makes LitJson throw JsonException, which is caught below;
                // exceptions of any other type still propagate.
                return ToPlain(JsonMapper.ToObject(json));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToPlain(JsonData data)
        {
            if (data == null)
            {
                return null;
            }

            if (data.IsObject)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                foreach (string key in data.Keys)
                {
                    dict[key] = ToPlain(data[key]);
                }
                return dict;
            }

            if (data.IsArray)
            {
                List<object> list = new List<object>();
                for (int i = 0; i < data.Count; i++)
                {
                    list.Add(ToPlain(data[i]));
                }
                return list;
            }

            if (data.IsString)
            {
                return (string)data;
            }

            if (data.IsInt)
            {
                // Ints are widened to long so every whole number comes out as one type: 5 gives
                // 5L, and a value beyond the int range reaches the IsLong branch and also gives a
                // long.
                return (long)(int)data;
            }

            if (data.IsLong)
            {
                return (long)data;
            }

            if (data.IsDouble)
            {
                return (double)data;
            }

            if (data.IsBoolean)
            {
                return (bool)data;
            }

            // A node of any kind not handled above yields null.
            return null;
        }
    }
}
