/*
 * Converts one JsonElement to a string, number, bool, object or array, falling back to 0, false or
 * null when the element's kind does not match.
 */
using System.Text.Json;

namespace ZALRANEX.JSON
{
    public class JSONValue
    {
        private readonly JsonElement m_Element;

        public JSONValue(JsonElement element)
        {
            m_Element = element;
        }

        public string Str
        {
            // Strings come back unquoted; any other kind, JSON null included, comes back as its
            // raw JSON text.
            get { return m_Element.ValueKind == JsonValueKind.String ? m_Element.GetString() : m_Element.GetRawText(); }
        }

        public double Number
        {
            get { return m_Element.ValueKind == JsonValueKind.Number ? m_Element.GetDouble() : 0; }
        }

        public bool Boolean
        {
            // Only the True kind counts, so the string "true" gives false.
            get { return m_Element.ValueKind == JsonValueKind.True; }
        }

        public JSONObject Obj
        {
            get { return m_Element.ValueKind == JsonValueKind.Object ? new JSONObject(m_Element) : null; }
        }

        public JSONArray Array
        {
            get { return m_Element.ValueKind == JsonValueKind.Array ? new JSONArray(m_Element) : null; }
        }
    }
}
