/*
 * Turns a table cell's JSON text into typed lists. DivideData parses the text once and switches on
 * the kind name. It then walks the root array, building one struct per element from positional
 * entries. Shared helpers read each entry: text through ToStr, whole numbers through ToLong, and
 * nested number arrays through ToLongList or ToIntList. Results are returned boxed as the matching
 * List type, and the caller must cast them back to that type.
 */
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Reads the text of a table's "Json:kind" column. The text is a JSON array; a struct element is
/// itself an array of its fields in declaration order, e.g. arrlongint "[[1001,5],[1002,3]]" or
/// arrstrint_arrlong "[[["hit",1],[10,20]]]". An empty cell gives an empty list.
/// </summary>
public class StringToDataParse
{
    private static StringToDataParse _instance;
    /// <summary>
    /// The instance is created on first use and then shared. It holds no state of its own.
    /// </summary>
    public static StringToDataParse Get()
    {
        if (_instance == null)
        {
            _instance = new StringToDataParse();
        }

        return _instance;
    }

    public bool DivideData(string type, string value, out object data)
    {
        // A null or empty cell is parsed as "[]", so every known kind yields an empty list instead
        // of failing.
        string text = string.IsNullOrEmpty(value) ? "[]" : value;
        // Malformed text makes JsonDocument.Parse throw. The using block disposes the document
        // only after every value has been copied into the new lists.
        using (JsonDocument document = JsonDocument.Parse(text))
        {
            JsonElement root = document.RootElement;
            // An unknown kind falls out of the switch and returns false with null data, even
            // though the text has already been parsed.
            switch (type)
            {
                case "arrlong":
                    data = ToLongList(root);
                    return true;
                case "arrint":
                    data = ToIntList(root);
                    return true;
                case "arrstring":
                    {
                        List<string> list = new List<string>();
                        foreach (JsonElement element in root.EnumerateArray())
                            list.Add(ToStr(element));
                        data = list;
                    }
                    return true;
                case "arrlongint":
                    {
                        List<longint> list = new List<longint>();
                        foreach (JsonElement element in root.EnumerateArray())
                        {
                            longint item = new longint();
                            // Each element must be an array with at least two entries. The
                            // JsonElement indexer throws when it is not an array or is too short.
                            item.lValue = ToLong(element[0]);
                            item.nValue = (int)ToLong(element[1]);
                            list.Add(item);
                        }
                        data = list;
                    }
                    return true;
                case "arrintint":
                    {
                        List<intint> list = new List<intint>();
                        foreach (JsonElement element in root.EnumerateArray())
                        {
                            intint item = new intint();
                            item.nID = (int)ToLong(element[0]);
                            item.nValue = (int)ToLong(element[1]);
                            list.Add(item);
                        }
                        data = list;
                    }
                    return true;
                case "arrd_strlong_arrlong":
                    {
                        List<d_strlong_arrlong> list = new List<d_strlong_arrlong>();
                        foreach (JsonElement element in root.EnumerateArray())
                        {
                            d_strlong_arrlong item = new d_strlong_arrlong();
                            // Each element has the shape [["a",1],["b",2],[3,4]]: two text–number
                            // pairs followed by a list of numbers.
                            item.info1 = ToStrLong(element[0]);
                            item.info2 = ToStrLong(element[1]);
                            item.List_lValue = ToLongList(element[2]);
                            list.Add(item);
                        }
                        data = list;
                    }
                    return true;
                case "arrstrint_arrlong":
                    {
                        List<strint_arrlong> list = new List<strint_arrlong>();
                        foreach (JsonElement element in root.EnumerateArray())
                        {
                            strint_arrlong item = new strint_arrlong();
                            // The first entry is itself a [text, number] pair, unlike the flat
                            // pairs of arrlongint.
                            item.Info.strEvent = ToStr(element[0][0]);
                            item.Info.nValue = (int)ToLong(element[0][1]);
                            item.List_lValue = ToLongList(element[1]);
                            list.Add(item);
                        }
                        data = list;
                    }
                    return true;
                case "arrstrlong_arrlong_arrint":
                    {
                        List<strlong_arrlong_arrint> list = new List<strlong_arrlong_arrint>();
                        foreach (JsonElement element in root.EnumerateArray())
                        {
                            strlong_arrlong_arrint item = new strlong_arrlong_arrint();
                            // Each element has the shape [["a",1],[2,3],[4,5]]. Only the third
                            // array is read as ints.
                            item.info = ToStrLong(element[0]);
                            item.ListLong = ToLongList(element[1]);
                            item.ListInt = ToIntList(element[2]);
                            list.Add(item);
                        }
                        data = list;
                    }
                    return true;
            }
        }

        data = null;
        return false;
    }

    private static string ToStr(JsonElement element)
    {
        // A string gives its value. Any other kind gives its raw JSON, so 5 becomes "5".
        return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
    }

    private static long ToLong(JsonElement element)
    {
        long value = 0;
        // A number must fit in a long, and GetInt64 throws on a fraction. A string is parsed
        // instead, so "42" gives 42, and text that does not parse leaves 0.
        if (element.ValueKind == JsonValueKind.Number)
            value = element.GetInt64();
        else
            long.TryParse(element.GetString(), out value);
        return value;
    }

    private static strlong ToStrLong(JsonElement element)
    {
        strlong item = new strlong();
        item.strEvent = ToStr(element[0]);
        item.nValue = ToLong(element[1]);
        return item;
    }

    private static List<long> ToLongList(JsonElement element)
    {
        List<long> list = new List<long>();
        foreach (JsonElement value in element.EnumerateArray())
            list.Add(ToLong(value));
        return list;
    }

    private static List<int> ToIntList(JsonElement element)
    {
        List<int> list = new List<int>();
        foreach (JsonElement value in element.EnumerateArray())
            list.Add((int)ToLong(value));
        return list;
    }
}
