/*
 * Renders one table row for the Grid body. Its class list comes from CustomClass and the border,
 * background, text color and active flags, and clicks on the row go to EventCallBack.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using static AmiLite.HtmlOptions;

namespace velmeTia.Grid
{
    public class Grid_Row : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public WebColor BGColor { get; set; }

        [Parameter]
        public WebColor textColor { get; set; }

        [Parameter]
        public bool Active { get; set; }

        [Parameter]
        public bool Border { get; set; }

        [Parameter]
        public EventCallback EventCallBack { get; set; }

        [Parameter]
        public string CustomClass { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Appended once, at initialization, when a click handler is bound, so only clickable
            // rows get the pointer cursor.
            if (EventCallBack.HasDelegate)
            {
                CustomClass += " cursor-pointer";
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "tr");
            // Each optional part contributes either a class or an empty string between spaces;
            // Active adds Bootstrap's table-active highlight.
            builder.AddAttribute(1, "class", CustomClass + " " + (Border ? "border-top" : "") + " " + BootstrapColor("table", BGColor) + " " + BootstrapColor("text", textColor) + " " + (Active ? "table-active" : ""));
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventCallBack));
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
        }
    }
}
