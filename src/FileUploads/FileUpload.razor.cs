/*
 * Blazor component that lets the user pick files, checks them against count, per-file size, total
 * size and accepted types, and passes them to the parent as a list of FileDataJson through
 * OnFileListChange. InputFile_Change resets the shared status and byte counter, runs the checks in
 * order and stops at the first failing file. On failure no list is sent, and BuildRenderTree turns
 * status into a French error message under the picker. Large jpg/png files are first shrunk in the
 * browser, so the size limits apply to the resized file. After the first render, the JS function
 * inputFileEvent is called once.
 */
using AmiLite.Enums;
using static AmiLite.HtmlOptions;
using AmiCommun;
using wPostGet_All;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace velmeTia.FileUploads
{
    public class FileUpload : ComponentBase
    {
        #region parameters

        #region ! Parameters Definition !

        /// <summary>
        /// Captures every unmatched attribute. An "accept" entry replaces FileTypesAccepted in
        /// OnInitialized, and all entries are spread onto the InputFile last, so they override the
        /// attributes set before them there.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public System.Collections.Generic.Dictionary<string, object> Attributes { get; set; } = new();

        [Parameter] public string FontAwesome { get; set; } = "fas fa-cloud-upload-alt";
        [Parameter] public bool Disabled { get; set; } = false;
        [Parameter] public bool DragDrop { get; set; } = false;
        /// <summary>
        /// A value of 0 or less turns off the count check, and any value other than 1 lets the
        /// browser select several files.
        /// </summary>
        [Parameter] public int MaxFileCount { get; set; } = 1;
        /// <summary>
        /// Converted to bytes by multiplying by 1024 * 1024, so the default 20 becomes 20,971,520
        /// bytes.
        /// </summary>
        [Parameter] public int MaxTotalSize { get; set; } = 20; // Mb
        [Parameter] public int MaxImgWidth { get; set; } = 1000; // px
        [Parameter] public int MaxImgHeight { get; set; } = 1000; // px
        [Parameter] public int MaxFileSize { get; set; } = 5; // Mb
        [Parameter] public WebColor Color { get; set; } = WebColor.Light;

        /// <summary>
        /// Each entry is compared both with the file's MIME type and with its lowercased ".ext", so
        /// the list may mix the two forms. An empty list turns off the type check.
        /// </summary>
        [Parameter] public System.Collections.Generic.List<string> FileTypesAccepted { get; set; } = new System.Collections.Generic.List<string>
            { ".jpg", ".png", ".jpeg", ".pdf", ".doc", ".docx" , ".odt", ".tiff", ".tif"};

        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public EventCallback OnBeforeChange { get; set; }
        [Parameter] public EventCallback<System.Collections.Generic.List<FileDataJson>> OnFileListChange { get; set; }

        #endregion

        [Inject] private IJSRuntime JsRuntime { get; set; }
        /// <summary>
        /// Selects the error message rendered in the span. Unknown matches no case and leaves the
        /// span empty.
        /// </summary>
        private FileTransmissionStatus status = FileTransmissionStatus.Unknown;
        /// <summary>
        /// Running total of the sizes of the files accepted so far in the current change. It is
        /// measured after resizing and reset at every change.
        /// </summary>
        private long totalBytesRead = 0;

        private bool multiple()
        {
            return MaxFileCount != 1;
        }

        #endregion

        #region Lifecycle Methods

        protected override void OnInitialized()
        {
            // The value is lowercased and split on commas without trimming, so ".PDF,.Png" gives
            // [".pdf", ".png"].
            if (Attributes.TryGetValue("accept", out var accept))
            {
                if (accept != null && !string.IsNullOrEmpty(Convert.ToString(accept)))
                {
                    FileTypesAccepted = accept.ToString().ToLower().Split(',').ToList();
                }
            }
        }

        #endregion

        #region Events
        
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Runs only once, after the first render, when the InputFile element exists in the
                // page.
                await JsRuntime.InvokeVoidAsync("inputFileEvent");
            }
            else
            {
                await base.OnAfterRenderAsync(false);
            }
        }

        /// <summary>
        /// OnBeforeChange is awaited before any check. Any exception while resizing or filling a
        /// file sets Failure, and the parent receives nothing.
        /// </summary>
        protected async Task InputFile_Change(InputFileChangeEventArgs e)
        {
            if (OnBeforeChange.HasDelegate)
            {
                await OnBeforeChange.InvokeAsync();
            }
            status = FileTransmissionStatus.Unknown;
            totalBytesRead = 0;
            // With MaxFileCount 3 and 4 files selected, this fails before any file is read.
            if (MaxFileCount > 0 && e.FileCount > MaxFileCount)
            {
                status = FileTransmissionStatus.Max_Files;
                return;
            }
            // The default of 5 gives 5,242,880 bytes.
            var maxFileSizeInBytes = (1024 * 1024) * MaxFileSize;
            try
            {
                var selectedFiles = new System.Collections.Generic.List<FileDataJson>();

                foreach (var file in e.GetMultipleFiles())
                {
                    IBrowserFile fileToUpload = file;
                    // Takes the text after the last dot of the file name, lowercases it and
                    // prefixes a dot. Before stripping, "Scan.Final.PDF" gives ".pdf", and a name
                    // with no dot such as "README" gives ".readme".
                    var fileExtension = "." + TexteFormat.StripUnicodeCharactersFromString(Path.GetFileName(fileToUpload.Name).Split(".")[Path.GetFileName(fileToUpload.Name).Split(".").Length-1].ToLower());
                    
                    //trying to reduce the size of images/photos
                    if (fileExtension == ".jpg" || fileExtension == ".jpeg" || fileExtension == ".png")
                    {
                        // Integer division means only files of at least 2 MiB (2,097,152 bytes)
                        // are resized. A 1.9 MiB photo gives a quotient of 1 and is kept as is.
                        if (fileToUpload.Size / 1048576 > 1) // MB
                        {
                            // Replaces the file with a browser-resized copy in the same content
                            // type, bounded by MaxImgWidth x MaxImgHeight. All later checks and
                            // the data read use this copy.
                            fileToUpload = await fileToUpload.RequestImageFileAsync(fileToUpload.ContentType, MaxImgWidth, MaxImgHeight);
                        }
                    }

                    if (fileToUpload.Size > maxFileSizeInBytes)
                    {
                        status = FileTransmissionStatus.Max_Size;
                        return;
                    }
                    // Files already filled in this loop are discarded too, because the list is
                    // only sent after the loop ends.
                    if (totalBytesRead + fileToUpload.Size > (MaxTotalSize * 1024 * 1024))
                    {
                        status = FileTransmissionStatus.Max_SizeTotal;
                        return;
                    }

                    // A file passes when either its MIME type or its extension is in the list.
                    if (this.FileTypesAccepted.Count > 0 && !this.FileTypesAccepted.Contains(fileToUpload.ContentType)
                        && !this.FileTypesAccepted.Contains(fileExtension))
                    {
                        status = FileTransmissionStatus.Wrong_Types;
                        return;
                    }

                    FileDataJson f = new FileDataJson();
                     await f.Fill(fileToUpload);
                     selectedFiles.Add(f);
                    totalBytesRead += fileToUpload.Size;
                }
                // Reached only when every file has passed, so the parent gets the whole batch at
                // once.
                await OnFileListChange.InvokeAsync(selectedFiles);

            }
            catch (Exception)
            {
                status = FileTransmissionStatus.Failure;
            }
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Sequence numbers are fixed constants so Blazor can diff renders. In DragDrop mode only
        /// an icon is shown, otherwise a Button with id "btnfile" wraps the icon and ChildContent.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (DragDrop)
            {
                builder.OpenElement(0, "i");
                builder.AddAttribute(1, "class", FontAwesome + " fa-2x");
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<Button>(2);
                builder.AddAttribute(3, "Type", Button.Button_Type.Button);
                builder.AddAttribute(4, "BGColor", Color);
                builder.AddAttribute(5, "Id", "btnfile");
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenElement(7, "i");
                    content.AddAttribute(8, "class", FontAwesome + " me-2 fa-lg");
                    content.CloseElement();
                    content.AddMarkupContent(9, "\r\n      ");
                    content.AddContent(10, ChildContent);
                }));
                builder.CloseComponent();
            }

            builder.OpenComponent<InputFile>(11);
            builder.AddAttribute(12, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, InputFile_Change));
            // Gives the browser's file picker the same list that InputFile_Change checks against.
            builder.AddAttribute(13, "accept", (FileTypesAccepted != null && FileTypesAccepted.Count > 0) ? string.Join(',', FileTypesAccepted) : "");
            // The InputFile itself is hidden. The only visible element is the icon or button
            // above.
            builder.AddAttribute(14, "class", "d-none");
            builder.AddAttribute(15, "id", "fileInput");
            builder.AddAttribute(16, "multiple", multiple());
            builder.AddAttribute(17, "disabled", Disabled);
            builder.AddMultipleAttributes(18, Attributes);
            builder.CloseComponent();
            builder.AddMarkupContent(19, "\r\n");

            builder.OpenElement(20, "span");
            builder.AddAttribute(21, "class", "text-danger");
            builder.AddAttribute(22, "style", "font-size:initial");
            switch (status)
            {
                case FileTransmissionStatus.Wrong_Types:
                    builder.AddContent(23, "Vous ne pouvez importer que des fichiers parmi les types suivants : ");
                    builder.AddContent(24, FileTypesAccepted.Count > 0 ? string.Join(", ", FileTypesAccepted) : "");
                    break;
                case FileTransmissionStatus.Max_Files:
                    builder.AddMarkupContent(25, "Veuillez sélectionner au maximum ");
                    builder.AddContent(26, MaxFileCount);
                    builder.AddMarkupContent(27, " fichier(s) à importer à la fois.");
                    break;
                case FileTransmissionStatus.Max_Size:
                    builder.AddContent(28, multiple() ? "L'un des fichiers sélectionnés" : "Le fichier sélectionné");
                    builder.AddMarkupContent(29, " est trop volumineux. La taille maximum acceptée est de ");
                    builder.AddContent(30, MaxFileSize);
                    builder.AddContent(31, " Mb.");
                    break;
                case FileTransmissionStatus.Max_SizeTotal:
                    builder.AddMarkupContent(32, "La taille totale des fichiers sélectionnés est trop volumineuse. Vous ne pouvez importer que ");
                    builder.AddContent(33, MaxTotalSize);
                    builder.AddMarkupContent(34, " Mb à la fois.");
                    break;
                case FileTransmissionStatus.Failure:
                    builder.AddContent(35, "Une erreur est survenue lors de l'importation ");
                    builder.AddContent(36, multiple() ? "des fichiers" : "du fichier");
                    builder.AddMarkupContent(37, ". Veuillez réessayer ultérieurement.");
                    break;
                case FileTransmissionStatus.Corrupted:
                    builder.AddContent(38, multiple() ? "L'un des fichiers" : "Le fichier");
                    builder.AddContent(39, " que vous avez transmis est corrompu. Il est impossible de l'importer.");
                    break;
            }
            builder.CloseElement();
        }

        #endregion

    }
}
