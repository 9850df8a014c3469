/*
 * Draws a Bootstrap dialog from Blazor markup alone. When Show is true it emits the modal div
 * forced visible, a centred dialog sized by Size, an optional coloured header with a close button,
 * the body from ChildContent, and a backdrop div after it. When Show is false nothing is rendered,
 * so the parent opens and closes it by flipping Show.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia.Modal.Components
{
    /// <summary>
    /// Bootstrap modal shown while Show is true, with a header in Color when HeaderText is set; its
    /// close button raises OnClose.
    /// </summary>
    public class Modal : ComponentBase
    {
        [Parameter]
        public bool Show { get; set; }

        [Parameter]
        public string? HeaderText { get; set; }

        [Parameter]
        public WebColor Color { get; set; } = WebColor.Primary;

        [Parameter]
        public WebSize Size { get; set; } = WebSize.Middle;

        [Parameter]
        public EventCallback OnClose { get; set; }

        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning before any element means no markup at all, not a hidden modal; the next
            // render with Show true builds it again.
            if (!Show)
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal");
            builder.AddAttribute(2, "style", "display:block");
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "role", "dialog");
            builder.OpenElement(5, "div");
            // BootstrapSize gives "" for Middle and "modal-sm" for every other size, so xsmall and
            // sm render alike.
            builder.AddAttribute(6, "class", "modal-dialog modal-dialog-centered " + BootstrapSize("modal", Size));
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "modal-content");
            // The close button lives in the header, so without HeaderText the modal has no
            // built-in control that raises OnClose.
            if (!string.IsNullOrEmpty(HeaderText))
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "modal-header " + BootstrapColor("bg", Color));
                builder.OpenElement(11, "h5");
                builder.AddAttribute(12, "class", "modal-title text-white");
                builder.AddContent(13, HeaderText);
                builder.CloseElement();
                builder.OpenElement(14, "button");
                builder.AddAttribute(15, "type", "button");
                builder.AddAttribute(16, "class", "btn-close btn-close-white");
                builder.AddAttribute(17, "aria-label", "Fermer");
                builder.AddAttribute(18, "onclick", EventCallback.Factory.Create(this, OnClose));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "modal-body");
            builder.AddContent(21, ChildContent);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // The backdrop is a sibling placed after the modal div, not inside it.
            builder.AddMarkupContent(22, "<div class=\"modal-backdrop show\"></div>");
        }
    }
}
