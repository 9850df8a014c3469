/*
 * Blazor drop zone that wraps a FileUpload in DragDrop mode inside a styled div and forwards its
 * limits, accepted types and both callbacks. The div takes its class and style from the captured
 * attributes. Entering it with a drag adds the dropzone-drag class, and a drop or drag-leave
 * removes it again. Only the listed parameters are forwarded, so the inner FileUpload keeps its
 * own defaults for image width, height and Color.
 */
using static AmiLite.HtmlOptions;
using wPostGet_All;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace velmeTia.FileUploads
{
    public class FileUploadDragDrop : ComponentBase
    {
        #region ! Parameters Definition !

        [Parameter(CaptureUnmatchedValues = true)]
        public System.Collections.Generic.Dictionary<string, object> Attributes { get; set; } = new();
        [Parameter] public bool Disabled { get; set; } = false;
        [Parameter] public System.Collections.Generic.List<string> FileTypesAccepted { get; set; } = new System.Collections.Generic.List<string>
              { ".jpg", ".png", ".jpeg", ".pdf", ".doc", ".docx" , ".odt", ".tiff", ".tif"};
        [Parameter] public string Label { get; set; }
        [Parameter] public int MaxFileCount { get; set; } = 1;
        [Parameter] public int MaxTotalSize { get; set; } = 20; // Mb
        [Parameter] public int MaxFileSize { get; set; } = 5; // Mb
        [Parameter] public WebColor Color { get; set; } = WebColor.Light;
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public EventCallback OnBeforeChange { get; set; }
        [Parameter] public EventCallback<List<FileDataJson>> OnFileListChange { get; set; }
        #endregion

        #region Lifecycle Methods

        /// <summary>
        /// A lowercased, comma-split "accept" value replaces FileTypesAccepted, which is then
        /// passed to the inner FileUpload. The captured Attributes themselves are not forwarded to
        /// it.
        /// </summary>
        protected override void OnInitialized()
        {
            if (Attributes.TryGetValue("accept", out var accept))
            {
                if (accept != null && !string.IsNullOrEmpty(Convert.ToString(accept)))
                {
                    FileTypesAccepted = accept.ToString().ToLower().Split(',').ToList();
                }
            }
        }

        #endregion
        /// <summary>
        /// Extra CSS class added to the outer div while a drag is over it. It is empty otherwise.
        /// </summary>
        string? dropClass = string.Empty;

        /// <summary>
        /// Returns the captured "class" attribute as text, or "" when it is absent, null or empty.
        /// It is placed first in the container's class string.
        /// </summary>
        protected string GetCssClass()
        {
            if (Attributes != null && Attributes.TryGetValue("class", out var css))
            {
                if (css != null && !string.IsNullOrEmpty(Convert.ToString(css)))
                {
                    return $"{css}";
                }
            }
            return "";
        }
        protected string GetStyle()
        {
            if (Attributes != null && Attributes.TryGetValue("style", out var css))
            {
                if (css != null && !string.IsNullOrEmpty(Convert.ToString(css)))
                {
                    return $"{css}";
                }
            }
            return "";
        }
        /// <summary>
        /// Handled through an EventCallback, so the component re-renders and the new class appears.
        /// </summary>
        private void DragEventHandler()
        {
            dropClass = "dropzone-drag";
        }

        /// <summary>
        /// Shared by ondrop and ondragleave, so both end the highlight.
        /// </summary>
        private void DropEventHandler()
        {
            dropClass = string.Empty;
        }
        /// <summary>
        /// Relays the inner FileUpload's accepted list unchanged to this component's own parent.
        /// </summary>
        private async Task FileUploadDragDrop_FileListChange(List<FileDataJson> selectedFiles)
        {
            await OnFileListChange.InvokeAsync(selectedFiles);
        }
        private async Task FileUploadDragDrop_OnBeforeChange()
        {
            await OnBeforeChange.InvokeAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // This div carries the id "btnfile", because FileUpload in DragDrop mode renders no
            // Button with that id.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "btnfile");
            builder.AddAttribute(2, "style", GetStyle());
            builder.AddAttribute(3, "class", GetCssClass() + " dropContainer " + dropClass + " rounded p-1");
            builder.AddAttribute(4, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, DragEventHandler));
            builder.AddAttribute(5, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, DropEventHandler));
            builder.AddAttribute(6, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, DropEventHandler));

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "dropzone text-center");
            builder.AddAttribute(9, "style", "padding:2rem;");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "d-flex flex-column mb-2");
            builder.OpenComponent<FileUpload>(12);
            builder.AddAttribute(13, "Disabled", Disabled);
            builder.AddAttribute(14, "DragDrop", true);
            builder.AddAttribute(15, "OnBeforeChange", EventCallback.Factory.Create(this, FileUploadDragDrop_OnBeforeChange));
            builder.AddAttribute(16, "OnFileListChange", EventCallback.Factory.Create<List<FileDataJson>>(this, FileUploadDragDrop_FileListChange));
            builder.AddAttribute(17, "FileTypesAccepted", FileTypesAccepted);
            builder.AddAttribute(18, "MaxFileCount", MaxFileCount);
            builder.AddAttribute(19, "MaxFileSize", MaxFileSize);
            builder.AddAttribute(20, "MaxTotalSize", MaxTotalSize);
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(21, "\r\n      ");
            builder.OpenElement(22, "p");
            // Label is cast to MarkupString, so any HTML inside it is rendered as markup, not as
            // escaped text.
            builder.AddContent(23, (MarkupString)Label);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
