// Stand-in for the JSONObject type of a JSON plug-in: src only tests values against it (JSON.cs), so a plain
// type is enough.
public class JSONObject
{
}
