/*
 * Tests the file upload components by giving InputFile files through bUnit. Each test checks what
 * the components report, which errors they show and what they send. Small byte arrays stand in for
 * picked files, and their contents can be read back from the callbacks. Validation is checked one
 * failure at a time against the exact message shown. The chunked uploader is driven through its
 * callbacks: some of them block on a TaskCompletionSource so the test can cancel or delete between
 * chunks, or read the progress bars while an upload is still running.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using velmeTia.FileUploads;
using wPostGet_All;
using Xunit;

namespace velmeTia.Tests;

public class FileUploadTests : BunitContext
{
    public FileUploadTests()
    {
        // Loose mode returns default results for JavaScript calls that were not set up, such as
        // the ones InputFile makes. Without it every such call would throw.
        JSInterop.Mode = JSRuntimeMode.Loose;
    }

    /// <summary>
    /// The file bytes are 0, 1, 2 and so on, wrapping past 255 because of the byte cast. For any
    /// file of three bytes or more, byte index 2 holds 2.
    /// </summary>
    static InputFileContent File(string name, int size) => InputFileContent.CreateFromBinary(Enumerable.Range(0, size).Select(i => (byte)i).ToArray(), name);

    const int MB = 1024 * 1024;

    [Fact]
    public void FileUpload_reads_the_picked_files_after_OnBeforeChange()
    {
        var seen = new List<string>();
        // Each accepted file is recorded as its name, its size and its third byte, after the
        // "before" entry.
        var cut = Render<FileUpload>(ps => ps
            .Add(p => p.MaxFileCount, 2)
            .Add(p => p.OnBeforeChange, () => seen.Add("before"))
            .Add(p => p.OnFileListChange, files => seen.AddRange(files.Select(f => $"{f.FullName} {f.Size()} {f.Data[2]}"))));
        // Exactly one inputFileEvent call has been made by the time the first render finishes.
        Assert.Single(JSInterop.Invocations, i => i.Identifier == "inputFileEvent");
        Assert.Equal("btnfile", cut.Find("button").Id);

        cut.FindComponent<InputFile>().UploadFiles(File("a.pdf", 10), File("b.DOCX", 5));
        // OnBeforeChange runs before the files are read. The upper-case .DOCX extension is
        // accepted.
        Assert.Equal(new[] { "before", "a.pdf 10 2", "b.DOCX 5 2" }, seen);
        Assert.Equal("", cut.Find("span.text-danger").TextContent);
    }

    /// <summary>
    /// The columns are the maximum file count, the maximum size per file in MB, the maximum total
    /// in MB, the files as name:bytes pairs, and the expected message. Example: two 600,000-byte
    /// files are each under 1 MB (1,048,576 bytes), but together they make 1,200,000 and fail the 1
    /// MB total. The 3,000,000-byte jpg gets the generic error rather than the size message,
    /// because a bUnit file cannot be resized the way the browser's own files can.
    /// </summary>
    [Theory]
    [InlineData(1, 5, 20, "a.pdf:10,b.pdf:10", "Veuillez sélectionner au maximum 1 fichier(s) à importer à la fois.")]
    [InlineData(2, 1, 20, "a.pdf:10,b.pdf:2000000", "L'un des fichiers sélectionnés est trop volumineux. La taille maximum acceptée est de 1 Mb.")]
    [InlineData(2, 1, 1, "a.pdf:600000,b.pdf:600000", "La taille totale des fichiers sélectionnés est trop volumineuse. Vous ne pouvez importer que 1 Mb à la fois.")]
    [InlineData(1, 5, 20, "a.exe:10", "Vous ne pouvez importer que des fichiers parmi les types suivants : .jpg, .png, .jpeg, .pdf, .doc, .docx, .odt, .tiff, .tif")]
    [InlineData(1, 5, 20, "photo.jpg:3000000", "Une erreur est survenue lors de l'importation du fichier. Veuillez réessayer ultérieurement.")]
    public void FileUpload_shows_the_first_failure_and_sends_nothing(int count, int size, int total, string files, string message)
    {
        var sent = 0;
        var cut = Render<FileUpload>(ps => ps
            .Add(p => p.MaxFileCount, count).Add(p => p.MaxFileSize, size).Add(p => p.MaxTotalSize, total)
            .Add(p => p.OnFileListChange, _ => sent++));
        // Each "name:bytes" pair becomes a file of that many bytes.
        var contents = files.Split(',').Select(f => f.Split(':')).Select(f => File(f[0], int.Parse(f[1]))).ToArray();
        cut.FindComponent<InputFile>().UploadFiles(contents);
        Assert.Equal(message, cut.Find("span.text-danger").TextContent);
        // Whichever check fails, OnFileListChange is never raised.
        Assert.Equal(0, sent);
    }

    [Fact]
    public async Task FileUpload_resizes_a_photo_in_its_own_format()
    {
        // The browser hands files to InputFile.NotifyChange; only its own files can be resized.
        var cut = Render<FileUpload>();
        // The file is passed in as the browser would pass it. An internal BrowserFile is built
        // through reflection and handed to InputFile's explicitly implemented NotifyChange. The
        // call runs inside InvokeAsync so it executes on the renderer's dispatcher.
        var input = cut.FindComponent<InputFile>().Instance;
        var forms = typeof(InputFile).Assembly;
        var type = forms.GetType("Microsoft.AspNetCore.Components.Forms.BrowserFile")!;
        var photo = Activator.CreateInstance(type, nonPublic: true)!;
        type.GetProperty("Name")!.SetValue(photo, "photo.jpg");
        type.GetProperty("Size")!.SetValue(photo, 3L * MB);
        type.GetProperty("ContentType")!.SetValue(photo, "image/jpeg");
        var files = Array.CreateInstance(type, 1);
        files.SetValue(photo, 0);
        await cut.InvokeAsync(() => (Task)forms.GetType("Microsoft.AspNetCore.Components.Forms.IInputFileJsCallbacks")!.GetMethod("NotifyChange")!.Invoke(input, new object[] { files })!);
        // The component asks for the jpeg to be resized by calling toImageFile. The call keeps the
        // original image/jpeg format and uses 1000 for both bounds.
        var resize = JSInterop.Invocations.Single(i => i.Identifier == "Blazor._internal.InputFile.toImageFile");
        Assert.Equal(("image/jpeg", 1000, 1000), (resize.Arguments[2], resize.Arguments[3], resize.Arguments[4]));
    }

    [Fact]
    public void FileUploadDragDrop_highlights_while_dragging_and_passes_the_files_on()
    {
        var names = new List<string>();
        // The label is rendered as markup, which is why a b element appears inside the paragraph.
        var cut = Render<FileUploadDragDrop>(ps => ps.Add(p => p.Label, "<b>Déposez</b>").Add(p => p.OnFileListChange, files => names.AddRange(files.Select(f => f.FullName))));
        var zone = cut.Find("#btnfile");
        // DragEnter adds the highlight class and Drop removes it. The files themselves arrive only
        // through UploadFiles.
        zone.DragEnter();
        Assert.Contains("dropzone-drag", cut.Find("#btnfile").ClassName);
        cut.Find("#btnfile").Drop();
        Assert.DoesNotContain("dropzone-drag", cut.Find("#btnfile").ClassName);
        Assert.Equal("Déposez", cut.Find("p b").TextContent);

        cut.FindComponent<InputFile>().UploadFiles(File("plan.png", 10));
        Assert.Equal(new[] { "plan.png" }, names);
    }

    /// <summary>
    /// With a 1 KB chunk size, the 2,500-byte file goes out as chunks of 1024, 1024 and 452 bytes.
    /// The empty file is still sent once, with no data.
    /// </summary>
    IRenderedComponent<FileUploadExtended> RenderExtended(List<string> seen, Func<FileDataJson, Task>? partial = null)
    {
        var cut = Render<FileUploadExtended>(ps => ps
            .Add(p => p.MaxFileCount, 3)
            .Add(p => p.UploadChunkSizeInKB, 1)
            .Add(p => p.OnFileUploadPartial, partial ?? (f => { seen.Add($"{f.FullName} {f.Data.Length}"); return Task.CompletedTask; }))
            .Add(p => p.OnFileUploadConpleted, name => seen.Add("done " + name))
            .Add(p => p.OnFileUploadCancel, name => seen.Add("cancel " + name)));
        cut.FindComponent<InputFile>().UploadFiles(File("a.pdf", 2500), File("vide.pdf", 0), File("c.pdf", 10));
        return cut;
    }

    [Fact]
    public void FileUploadExtended_sends_each_file_in_chunks()
    {
        var seen = new List<string>();
        var cut = RenderExtended(seen);
        Assert.Equal(new[] { "a.pdf", "vide.pdf", "c.pdf" }, cut.FindAll(".list_group_item_left span span").Select(s => s.TextContent));

        cut.FindAll("button").Single(b => b.TextContent.Contains("Envoyer")).Click();
        // After the last file, completion is reported once more with an empty name.
        Assert.Equal(new[] { "a.pdf 1024", "a.pdf 1024", "a.pdf 452", "done a.pdf", "vide.pdf 0", "done vide.pdf", "c.pdf 10", "done c.pdf", "done " }, seen);
        Assert.Equal(3, cut.FindAll(".progress-bar[style='width: 100%']").Count);
    }

    [Fact]
    public async Task FileUploadExtended_moves_the_bars_after_each_chunk()
    {
        var widths = new List<string?>();
        IRenderedComponent<FileUploadExtended>? cut = null;
        // The lambda reads cut only when a chunk is sent, and by then cut has been assigned.
        // Task.Yield lets a re-render happen between chunks.
        cut = RenderExtended(new(), async f => { widths.Add(cut!.FindAll(".progress-bar").FirstOrDefault()?.GetAttribute("style")); await Task.Yield(); });
        await cut.FindAll("button").Single(b => b.TextContent.Contains("Envoyer")).ClickAsync(new());
        // Each entry is the first bar's style just before a chunk is sent. At first no width is
        // set. Then 1024 of 2500 bytes rounds to 41%, and 2048 of 2500 rounds to 82%. The first
        // bar stays at 100% while the two remaining files are sent.
        Assert.Equal(new[] { null, "width: 41%", "width: 82%", "width: 100%", "width: 100%" }, widths);
    }

    [Fact]
    public async Task FileUploadExtended_started_by_UploadStart_shows_a_cancel()
    {
        var seen = new List<string>();
        var release = new TaskCompletionSource();
        var cut = RenderExtended(seen, async f => { seen.Add($"{f.FullName} {f.Data.Length}"); await release.Task; });
        // Setting UploadStart starts the upload without clicking Envoyer. The first chunk then
        // blocks on release, which leaves the cancel button shown.
        cut.Render(ps => ps.Add(p => p.UploadStart, true));
        cut.FindAll("button").Single(b => b.TextContent.Contains("Annuler")).Click();
        await cut.InvokeAsync(release.SetResult);
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".list_group_item_left")));
        Assert.Equal(new[] { "a.pdf 1024", "cancel a.pdf" }, seen);
    }

    [Fact]
    public async Task FileUploadExtended_UploadStart_hands_a_failure_to_the_renderer()
    {
        // Because the upload was started by a parameter change, the exception from the partial
        // callback reaches the renderer's UnhandledException rather than the test. The wait gives
        // up after five seconds.
        var cut = RenderExtended(new(), f => throw new InvalidOperationException("refus"));
        cut.Render(ps => ps.Add(p => p.UploadStart, true));
        var error = await Renderer.UnhandledException.WaitAsync(TimeSpan.FromSeconds(5));
        Assert.Equal("refus", error.Message);
    }

    [Fact]
    public async Task FileUploadExtended_delete_and_cancel_between_chunks()
    {
        var seen = new List<string>();
        var release = new TaskCompletionSource();
        var cut = RenderExtended(seen, async f => { seen.Add($"{f.FullName} {f.Data.Length}"); await release.Task; });
        // The second trash button removes vide.pdf, leaving the first and third files in order.
        cut.FindAll("button").Where(b => b.QuerySelector(".fa-trash") != null).ElementAt(1).Click();
        Assert.Equal(new[] { "a.pdf", "c.pdf" }, cut.FindAll(".list_group_item_left span span").Select(s => s.TextContent));

        // The click is not awaited, so the test can act while the first chunk waits on release.
        var upload = cut.FindAll("button").Single(b => b.TextContent.Contains("Envoyer")).ClickAsync(new());
        // No new pick, which would clear the list, until the upload stops.
        Assert.True(cut.Find("input[type=file]").HasAttribute("disabled"));
        cut.FindAll("button").Single(b => b.TextContent.Contains("Annuler")).Click();
        // The file input stays disabled even after cancel, until the blocked chunk returns.
        Assert.True(cut.Find("input[type=file]").HasAttribute("disabled"));
        release.SetResult();
        await upload;
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".list_group_item_left")));
        // Only the first chunk of a.pdf was sent before the cancel was reported, and the list ends
        // up empty.
        Assert.Equal(new[] { "a.pdf 1024", "cancel a.pdf" }, seen);
    }
}
