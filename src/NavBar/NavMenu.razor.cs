/*
 * Renders one Bootstrap navbar entry by building the render tree by hand, in one of two shapes
 * chosen by Dropdown. The dropdown shape is a toggle link that Bootstrap opens, with ChildContent
 * placed inside the menu list. The plain shape is a link whose click first collapses the navbar
 * through JavaScript and then navigates to Href. Both shapes merge "class" and "style" from the
 * captured unmatched attributes. Both show Label on wide screens and the short label on narrow
 * ones.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace velmeTia.NavBar
{
    public class NavMenu : ComponentBase
    {
        /// <summary>
        /// Takes every attribute that matches no declared parameter; only the "class" and "style"
        /// keys are read back (by GetCssClass and GetStyle), and any other key is not rendered.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object?>? Attributes { get; set; } = new Dictionary<string, object?>();

        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        [Parameter]
        public string? Label { get; set; }

        [Parameter]
        public string? ShortLabel { get; set; }

        /// <summary>
        /// Falls back to Label when ShortLabel is null or empty, e.g. Label "Settings" with
        /// ShortLabel "" shows "Settings" on narrow screens too.
        /// </summary>
        string? _ShortLabel { get => string.IsNullOrEmpty(ShortLabel) ? Label : ShortLabel; }

        /// <summary>
        /// Read only by the plain branch's click handler; the dropdown branch never navigates.
        /// </summary>
        [Parameter]
        public string Href { get; set; } = "#";

        [Parameter]
        public bool Dropdown { get; set; } = false;

        /// <summary>
        /// Adds the "dropdown-toggle" caret class to both label spans; it does not by itself switch
        /// to the dropdown markup.
        /// </summary>
        [Parameter]
        public bool Showdropdown { get; set; } = false;

        [Inject]
        IJSRuntime JSRuntime { get; set; } = null!;

        [Inject]
        NavigationManager Nav { get; set; } = null!;

        /// <summary>
        /// The JavaScript call is awaited before navigating, so if "navbarCollapse" is missing or
        /// throws, the navigation does not happen.
        /// </summary>
        async Task NavMenu_Clicked()
        {
            await JSRuntime.InvokeVoidAsync("navbarCollapse");
            Nav.NavigateTo(Href);
        }

        protected string GetCssClass()
        {
            // Yields the value's string form, or "" when the key is absent or the value is null or
            // empty, e.g. class="active" gives "nav-item mx-1 active".
            if (Attributes != null && Attributes.TryGetValue("class", out var value) && !string.IsNullOrEmpty(Convert.ToString(value)))
            {
                return $"{value}";
            }
            return "";
        }

        protected string GetStyle()
        {
            if (Attributes != null && Attributes.TryGetValue("style", out var value) && !string.IsNullOrEmpty(Convert.ToString(value)))
            {
                return $"{value}";
            }
            return "";
        }

        /// <summary>
        /// Sequence numbers are distinct across both branches, and each branch closes every element
        /// it opens, in reverse order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Dropdown)
            {
                builder.OpenElement(0, "li");
                builder.AddAttribute(1, "class", "nav-item dropdown " + GetCssClass());
                builder.AddAttribute(2, "style", GetStyle());
                builder.OpenElement(3, "a");
                builder.AddAttribute(4, "class", "nav-link mx-1");
                // The menu list's aria-labelledby further down refers to this fixed id.
                builder.AddAttribute(5, "id", "navbarDropdown");
                builder.AddAttribute(6, "role", "button");
                // Bootstrap's script opens the menu from this attribute; this branch attaches no
                // Blazor click handler.
                builder.AddAttribute(7, "data-bs-toggle", "dropdown");
                builder.AddAttribute(8, "aria-expanded", "false");
                builder.OpenElement(9, "span");
                // Full label shows from the xl breakpoint up, and the short label below it; the
                // plain branch switches at lg instead.
                builder.AddAttribute(10, "class", "d-none d-xl-block " + (Showdropdown ? "dropdown-toggle" : "") + "");
                builder.AddContent(11, Label);
                builder.CloseElement();
                builder.AddMarkupContent(12, "\r\n         ");
                builder.OpenElement(13, "span");
                builder.AddAttribute(14, "class", "d-xl-none " + (Showdropdown ? "dropdown-toggle" : "") + "");
                builder.AddContent(15, _ShortLabel);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(16, "\r\n      ");
                builder.OpenElement(17, "ul");
                builder.AddAttribute(18, "class", "dropdown-menu");
                builder.AddAttribute(19, "aria-labelledby", "navbarDropdown");
                // NavMenuItem renders li elements with the "dropdown-item" class, which fit inside
                // this list.
                builder.AddContent(20, ChildContent);
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(21, "li");
                builder.AddAttribute(22, "class", "nav-item mx-1 " + GetCssClass());
                builder.AddAttribute(23, "style", GetStyle());
                builder.OpenElement(24, "a");
                builder.AddAttribute(25, "class", "nav-link cursor-pointer");
                // Using this as receiver makes the component re-render after the async handler
                // completes.
                builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavMenu_Clicked));
                builder.OpenElement(27, "span");
                builder.AddAttribute(28, "class", "d-none d-lg-block");
                builder.AddContent(29, Label);
                builder.CloseElement();
                builder.AddMarkupContent(30, "\r\n         ");
                builder.OpenElement(31, "span");
                builder.AddAttribute(32, "class", "d-lg-none");
                builder.AddContent(33, _ShortLabel);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }
}
