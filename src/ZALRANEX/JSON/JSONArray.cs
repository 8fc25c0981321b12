/*
 * Wraps a JsonElement that holds an array. Parse returns null when the text is malformed or its
 * root is not an array, Length counts the items, and the indexer wraps each item in a JSONValue.
 */
using System.Text.Json;

namespace ZALRANEX.JSON
{
    public class JSONArray
    {
        private readonly JsonElement m_Element;

        public JSONArray(JsonElement element)
        {
            m_Element = element;
        }

        public static JSONArray Parse(string jsonString)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(jsonString))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Array)
                        return null;
                    // Clone copies the root so that it stays valid after the document is disposed.
                    return new JSONArray(document.RootElement.Clone());
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public int Length
        {
            get { return m_Element.GetArrayLength(); }
        }

        public JSONValue this[int index]
        {
            // An index outside 0 to Length - 1 throws.
            get { return new JSONValue(m_Element[index]); }
        }
    }
}
