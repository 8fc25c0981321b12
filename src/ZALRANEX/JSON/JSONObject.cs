/*
 * Gives read access to one JSON object. Parse checks that the root is an object, GetValue looks up
 * a key, and the typed getters turn a missing key into a default rather than null, relying on
 * JSONValue's conversions.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace ZALRANEX.JSON
{
    public class JSONObject
    {
        private readonly JsonElement m_Element;

        public JSONObject(JsonElement element)
        {
            m_Element = element;
        }

        public static JSONObject Parse(string jsonString)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(jsonString))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                        return null;
                    // Clone keeps the element valid after the using block disposes the document.
                    return new JSONObject(document.RootElement.Clone());
                }
            }
            catch (JsonException)
            {
                // Malformed text gives null, but a null string is not caught here and throws
                // ArgumentNullException.
                return null;
            }
        }

        public bool ContainsKey(string key)
        {
            JsonElement value;
            // Keys are matched exactly and case-sensitively.
            return m_Element.TryGetProperty(key, out value);
        }

        public List<string> GetAllKeyList()
        {
            List<string> keys = new List<string>();
            foreach (JsonProperty property in m_Element.EnumerateObject())
                keys.Add(property.Name);
            return keys;
        }

        public JSONValue GetValue(string key)
        {
            JsonElement value;
            if (m_Element.TryGetProperty(key, out value) == false)
                return null;
            return new JSONValue(value);
        }

        public string GetString(string key)
        {
            JSONValue value = GetValue(key);
            // A missing key gives an empty string, and a non-string value gives its raw JSON text,
            // so 5 yields "5".
            return value == null ? string.Empty : value.Str;
        }

        public double GetNumber(string key)
        {
            JSONValue value = GetValue(key);
            // A missing key and a non-number value both give 0.
            return value == null ? 0 : value.Number;
        }

        public bool GetBoolean(string key)
        {
            JSONValue value = GetValue(key);
            // Only a JSON true gives true; a missing key, false or any other kind gives false.
            return value != null && value.Boolean;
        }

        public JSONObject GetObject(string key)
        {
            JSONValue value = GetValue(key);
            return value == null ? null : value.Obj;
        }

        public JSONArray GetArray(string key)
        {
            JSONValue value = GetValue(key);
            return value == null ? null : value.Array;
        }
    }
}
