/*
 * Renders one entry of a navbar dropdown, either a divider or a clickable item with an optional
 * icon. A click first collapses the navbar through JavaScript, then either navigates to Href or
 * raises OnClick.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace velmeTia.NavBar
{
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
            // "#" is the default value and marks "no link": "/home" navigates and skips OnClick,
            // while the default invokes OnClick instead.
            if(Href != "#")
            {
                Nav.NavigateTo(Href);
            }
            else
            {
                // Passes default(string), which is null, to the handler; with no handler bound,
                // nothing happens.
                await OnClick.InvokeAsync();
            }
        }
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if(IsLine)
            {
                // Any other parameter is ignored here, and the divider is rendered as a div rather
                // than an li.
                builder.AddMarkupContent(0, "<div class=\"dropdown-divider\"></div>");
            }
            else
            {
                builder.OpenElement(1, "li");
                builder.OpenElement(2, "a");
                builder.AddAttribute(3, "class", "dropdown-item nav-link cursor-pointer");
                builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavMenu_Clicked));
                // The icon element is added only for a non-blank Icon, with " me-2" appended for
                // spacing, e.g. "bi bi-gear" becomes "bi bi-gear me-2".
                if (!string.IsNullOrWhiteSpace(Icon))
                {
                    builder.OpenElement(5, "i");
                    builder.AddAttribute(6, "class", Icon + " me-2");
                    builder.CloseElement();
                }
                builder.AddContent(7, Label);
                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }
}
