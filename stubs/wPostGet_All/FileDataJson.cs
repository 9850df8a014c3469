// Stand-in for the maker's library wPostGet_All, which can't be had: a file read from the browser.
using Microsoft.AspNetCore.Components.Forms;

namespace wPostGet_All;

public class FileDataJson
{
    public string FullName { get; set; } = "";
    public byte[] Data { get; set; } = Array.Empty<byte>();

    public long Size() => Data.Length;

    /// <summary>Reads the whole file: OpenReadStream allows 500 KB unless told more, so it is told
    /// the file's size, which the upload has already held to MaxFileSize.</summary>
    public async Task Fill(IBrowserFile file)
    {
        using var stream = file.OpenReadStream(file.Size);
        using var memory = new MemoryStream();
        await stream.CopyToAsync(memory);
        FullName = file.Name;
        Data = memory.ToArray();
    }
}
