/*
 * Renders a nav styled as a breadcrumb bar around the child content, followed by a horizontal rule
 * with no top margin or padding.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace velmeTia.Breadcrumbs
{
    public class Breadcrumb:ComponentBase
    {
	    [Parameter]
        public RenderFragment ChildContent { get; set; } = null;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "nav");
            builder.AddAttribute(1, "class", "nav nav-borders breadcrumb");
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
            // Sequence 3 comes after the nav is closed, so the rule is a sibling of the nav, not
            // inside it.
            builder.AddMarkupContent(3, "\r\n<hr style=\"margin-top :0 ; padding:0\">");
        }
    }
}
