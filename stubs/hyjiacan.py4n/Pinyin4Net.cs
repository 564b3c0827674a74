// Stand-in for the hyjiacan.py4n pinyin library, as called by Utils.GetPinyin:
// Pinyin4Net.GetPinyin(text, (PinyinFormat)4, true, true, true), whose result the caller splits on
// ' ', '[' and ']' (and on ',' for a character with several readings).
// No dictionary here, so no real pinyin: reading the text left to right, each run of ASCII letters
// and digits becomes one token, lower-cased; each Han character (CJK ideograph blocks, including
// the supplementary planes) becomes one token that is its code point in lower-case hex
// ("苹果" -> "82f9 679c"); everything else (spaces, punctuation, other scripts) is dropped.
// Tokens are joined by single spaces, with one reading each, so no '[', ']' or ','. The format and
// the three flags are accepted and ignored. A product name thus always maps to the same token
// string, and a search typed the same way finds it.
using System.Text;

namespace hyjiacan.py4n;

/// <summary>Output options; the caller passes only a numeric value, which is ignored.</summary>
public enum PinyinFormat
{
}

public static class Pinyin4Net
{
    public static string GetPinyin(string text, PinyinFormat format, bool option1, bool option2, bool option3)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        var tokens = new List<string>();
        var run = new StringBuilder();
        foreach (Rune r in text.EnumerateRunes())
        {
            int c = r.Value;
            if (c < 128 && char.IsAsciiLetterOrDigit((char)c))
            {
                run.Append(char.ToLowerInvariant((char)c));
                continue;
            }
            if (run.Length > 0)
            {
                tokens.Add(run.ToString());
                run.Clear();
            }
            if (IsHan(c))
            {
                tokens.Add(c.ToString("x"));
            }
        }
        if (run.Length > 0)
        {
            tokens.Add(run.ToString());
        }
        return string.Join(" ", tokens);
    }

    private static bool IsHan(int c) =>
        (c >= 0x3400 && c <= 0x4DBF) || (c >= 0x4E00 && c <= 0x9FFF) ||
        (c >= 0xF900 && c <= 0xFAFF) || (c >= 0x20000 && c <= 0x3FFFF);
}
