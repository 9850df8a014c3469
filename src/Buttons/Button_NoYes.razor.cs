/*
 * Renders two Button components separated by a non-breaking space: a No button drawn outlined in
 * Color_No, and a Yes button in Color_Yes. Each button passes its click to the No or Yes callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia.Buttons
{
    public class Button_NoYes : ComponentBase
    {
        [Parameter]
        public WebColor Color_No { get; set; } = WebColor.Pink;

        [Parameter]
        public WebColor Color_Yes { get; set; } = WebColor.LightBlue;

        [Parameter]
        public EventCallback No { get; set; }

        [Parameter]
        public EventCallback Yes { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Button>(0);
            builder.AddAttribute(1, "BGColor", Color_No);
            builder.AddAttribute(2, "EventCallback", EventCallback.Factory.Create(this, No));
            builder.AddAttribute(3, "Outline", true);
            // The labels are fixed text with a Font Awesome icon. Sequence numbers 5 and 11 belong
            // to the child fragments, not to the outer tree.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(5, "<i class=\"fas fa-times me-2\"></i>Non")));
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\r\n   &nbsp;\r\n   ");
            builder.OpenComponent<Button>(7);
            builder.AddAttribute(8, "BGColor", Color_Yes);
            builder.AddAttribute(9, "EventCallback", EventCallback.Factory.Create(this, Yes));
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(11, "<i class=\"fas fa-check me-2\"></i>Oui ")));
            builder.CloseComponent();
        }
    }
}
