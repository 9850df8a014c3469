using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace velmeTia.NavBar
{
    /// <summary>
    /// Entry inside a dropdown menu: either a divider line or a clickable item with an optional
    /// icon.
    /// </summary>
    public class NavMenuItem : ComponentBase
    {

        [Inject]
        IJSRuntime JSRuntime { get; set; } = null!;

        [Parameter]
        public string Href { get; set; } = "#";

        [Inject]
        NavigationManager Nav { get; set; } = null!;
        
        [Parameter]
        public string? Label { get; set; }

        [Parameter] 
        public string? Icon { get; set; }

        [Parameter]
        public EventCallback<string> OnClick { get; set; }

        [Parameter]
        public bool IsLine { get; set; } = false;

        async Task NavMenu_Clicked()
        {
            await JSRuntime.InvokeVoidAsync("navbarCollapse");
            // Leaving Href at "#" means no navigation. OnClick then receives default(string),
            // which is null, and does nothing when no handler is bound.
            if(Href != "#")
            {
                Nav.NavigateTo(Href);
            }
            else
            {
                await OnClick.InvokeAsync();
            }
        }
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if(IsLine)
            {
                // The divider is a div, not an li, and ignores Label, Icon and Href.
                __builder.AddMarkupContent(0, "<div class=\"dropdown-divider\"></div>");
            }
            else
            {
                __builder.OpenElement(1, "li");
                __builder.OpenElement(2, "a");
                __builder.AddAttribute(3, "class", "dropdown-item nav-link cursor-pointer");
                __builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavMenu_Clicked));
                if (!string.IsNullOrWhiteSpace(Icon))
                {
                    __builder.OpenElement(5, "i");
                    // Icon holds CSS class names, e.g. "bi bi-gear" becomes "bi bi-gear me-2" to
                    // space it from the label.
                    __builder.AddAttribute(6, "class", Icon + " me-2");
                    __builder.CloseElement();
                }
                __builder.AddContent(7, Label);
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
    }
}
