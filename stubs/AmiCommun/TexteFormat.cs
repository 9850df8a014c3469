// Stand-in for the maker's library AmiCommun, which can't be had: the text helper FileUpload calls.
namespace AmiCommun;

public static class TexteFormat
{
    /// <summary>Drops every character that isn't ASCII.</summary>
    public static string StripUnicodeCharactersFromString(string text)
    {
        return new string(text.Where(c => c <= 127).ToArray());
    }
}
