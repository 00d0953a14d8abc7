// Stand-in for the MiniJSON helpers (MiniJsonExtensions; XUPorterJSON from XUPorter): handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

public static class MiniJsonExtensions
{
    // Objects become Hashtables, arrays ArrayLists, numbers long or double, as MiniJSON gives them.
    public static Hashtable HashtableFromJson(string json)
    {
        using (JsonDocument doc = JsonDocument.Parse(json))
            return ToValue(doc.RootElement) as Hashtable;
    }

    private static object ToValue(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = ToValue(p.Value);
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(ToValue(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}

namespace XUPorterJSON
{
    public static class MiniJsonExtensions
    {
        public static string toJson(Dictionary<string, string> obj)
        {
            // System.Text.Json escapes characters such as <, > and & by default, which MiniJSON
            // writes as they are, so the text can differ even where the parsed values match.
            return JsonSerializer.Serialize(obj);
        }
    }
}
