/*
 * Wraps ChildContent in one div with Bootstrap's border, rounded corners and small padding; it
 * declares no other parameter, so any other attribute on the tag fails at render time.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace velmeTia.Panels
{
    /// <summary>
    /// A plain bordered box around ChildContent.
    /// </summary>
    public class Panel : ComponentBase
    {
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "border rounded p-2");
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }
}
