// Stand-in for the MiniJSON helper (not MiniJSON's code): the same Serialize/Deserialize calls, with the work done by LitJson.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

/// <summary>
/// JSON text to and from plain objects: objects are Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;,
/// integers long, reals double; enums are written as their names.
/// </summary>
public static class MiniJson
{
    /// <summary>
    /// Reads JSON; null for null or empty text.
    /// </summary>
    public static object Deserialize(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return null;
        }
        // Wrapped in an array, so that a bare string, number or literal reads as well as an object.
        JsonData data = JsonMapper.ToObject("[" + json + "]");
        // Text with more than one value throws here, whereas MiniJSON parses the first value and
        // ignores whatever follows it.
        return data.Count == 1 ? ToPlain(data[0]) : throw new JsonException("MiniJson: more than one value in " + json);
    }

    public static string Serialize(object obj)
    {
        JsonWriter writer = new JsonWriter();
        writer.WriteArrayStart();
        Write(writer, obj);
        writer.WriteArrayEnd();
        string text = writer.ToString();
        return text.Substring(1, text.Length - 2);
    }

    private static object ToPlain(JsonData data)
    {
        if (data == null)
        {
            return null;
        }
        switch (data.GetJsonType())
        {
            case JsonType.Object:
                Dictionary<string, object> dict = new Dictionary<string, object>();
                foreach (string key in data.Keys)
                {
                    dict[key] = ToPlain(data[key]);
                }
                return dict;
            case JsonType.Array:
                List<object> list = new List<object>();
                for (int i = 0; i < data.Count; i++)
                {
                    list.Add(ToPlain(data[i]));
                }
                return list;
            case JsonType.String: return (string)data;
            case JsonType.Int: return (long)(int)data;
            case JsonType.Long: return (long)data;
            case JsonType.Double: return (double)data;
            case JsonType.Boolean: return (bool)data;
            default: return null;
        }
    }

    private static void Write(JsonWriter writer, object value)
    {
        if (value == null)
        {
            writer.Write(null);
        }
        else if (value is string || value is char || value is Enum)
        {
            writer.Write(value.ToString());
        }
        else if (value is bool)
        {
            writer.Write((bool)value);
        }
        else if (value is ulong)
        {
            writer.Write((ulong)value);
        }
        else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
        {
            writer.Write(Convert.ToInt64(value));
        }
        else if (value is float)
        {
            writer.Write(double.Parse(((float)value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
        }
        else if (value is double)
        {
            writer.Write((double)value);
        }
        else if (value is decimal)
        {
            writer.Write((decimal)value);
        }
        else if (value is IDictionary)
        {
            writer.WriteObjectStart();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                writer.WritePropertyName(entry.Key.ToString());
                Write(writer, entry.Value);
            }
            writer.WriteObjectEnd();
        }
        else if (value is IList)
        {
            writer.WriteArrayStart();
            foreach (object item in (IList)value)
            {
                Write(writer, item);
            }
            writer.WriteArrayEnd();
        }
        else
        {
            writer.Write(value.ToString());
        }
    }
}
