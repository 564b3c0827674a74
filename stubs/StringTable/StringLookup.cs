// Stand-in for the app's StringTable assembly, which turns the ids passed to StringLookup.Decode
// into the app's hidden strings. This stand-in decodes nothing and holds none of those strings:
// every id maps to the placeholder "str" + id (decimal, with its sign), the same text for the same
// id and a different text for each id. The app uses no other member of StringTable.
namespace StringTable;

public static class StringLookup
{
    public static string Decode(int id) => "str" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
}
