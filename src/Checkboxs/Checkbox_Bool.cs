/*
 * Adapts Checkbox to a plain bool: Value becomes Check or Unchedk, and the checkbox's bool
 * callback is forwarded to EventCallback.
 */
using System.Collections.Generic;
using AmiLite.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia.Checkboxs
{
    public class Checkbox_Bool : ComponentBase
    {
        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object> Attributes { get; set; }

        [Parameter]
        public bool Value { get; set; }

        [Parameter]
        public WebColor BGColor { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public RenderFragment ChildContent { get; set; } = null;

        [Parameter]
        public EventCallback<bool> EventCallback { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Checkbox>(0);
            builder.AddAttribute(1, "BGColor", BGColor);
            builder.AddAttribute(2, "Disabled", Disabled);
            // Checkbox toggles its own State on click, and a new Value from the parent replaces
            // that State on the next parameter update.
            builder.AddAttribute(3, "State", Value ? CheckState.Check : CheckState.Unchedk);
            builder.AddAttribute(4, "EventCallback_Bool", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, e => EventCallback.InvokeAsync(e)));
            // The captured dictionary is passed as the Attributes parameter itself, so Checkbox
            // reads id, class and style from it; a null dictionary makes Checkbox use its
            // generated id and empty class and style.
            builder.AddAttribute(5, "Attributes", Attributes);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(7, ChildContent)));
            builder.CloseComponent();
        }
    }
}
