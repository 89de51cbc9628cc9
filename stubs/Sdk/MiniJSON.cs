// Stand-in for MiniJSON: Json.Decode hands the text on to LitJson and gives back MiniJSON's shapes.
using System.Collections.Generic;
using LitJson;

namespace MiniJSON
{
    /// <summary>
    /// JSON text to objects: an object is a Dictionary&lt;string, object&gt;, an array a List&lt;object&gt;,
    /// whole numbers long, other numbers double, then string, bool and null; null when the text is no JSON.
    /// </summary>
    public static class Json
    {
        public static object Decode(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                return Convert(JsonMapper.ToObject(json));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JsonData data)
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
                    dict[key] = Convert(data[key]);
                }
                return dict;
            }
            if (data.IsArray)
            {
                List<object> list = new List<object>();
                for (int i = 0; i < data.Count; i++)
                {
                    list.Add(Convert(data[i]));
                }
                return list;
            }
            if (data.IsInt)
            {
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
            if (data.IsString)
            {
                return (string)data;
            }
            return null;
        }
    }
}
