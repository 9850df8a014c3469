/*
 * Wraps a Card component and passes it the card color, the class and style taken from unmatched
 * attributes, a header fragment with a colored label, and the child content as the card's content.
 * GetCssClass and GetStyle each read one captured attribute and fall back to an empty string.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using static AmiLite.HtmlOptions;

namespace velmeTia.Cards
{
    public class CardHeader : ComponentBase
    {
        [Parameter]
        public WebColor Card_Color { get; set; } = WebColor.Secondary;

        [Parameter]
        public WebColor Label_Color { get; set; } = WebColor.Primary;

        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object> Attributes { get; set; }

        [Parameter]
        public string Label { get; set; } = null;

        [Parameter]
        public RenderFragment ChildContent { get; set; } = null;

        protected string GetCssClass()
        {
            if (Attributes != null && Attributes.TryGetValue("class", out var value))
            {
                string attributeValue = Convert.ToString(value) ?? string.Empty;
                if (!string.IsNullOrEmpty(attributeValue))
                {
                    return $"{value}";
                }
            }
            return "";
        }

        protected string GetStyle()
        {
            if (Attributes != null && Attributes.TryGetValue("style", out var value))
            {
                string attributeValue = Convert.ToString(value) ?? string.Empty;
                if (!string.IsNullOrEmpty(attributeValue))
                {
                    return $"{value}";
                }
            }
            return "";
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Card>(0);
            builder.AddAttribute(1, "Card_Color", Card_Color);
            // Class and style are always passed, as empty strings when absent, so Card receives
            // both even when the caller set neither; other captured attributes are dropped.
            builder.AddAttribute(2, "class", GetCssClass());
            builder.AddAttribute(3, "style", GetStyle());
            // The header is built on each render and writes Label as text, so a null Label yields
            // an empty label element.
            builder.AddAttribute(4, "Card_Header", (RenderFragment)(header =>
            {
                header.OpenElement(5, "label");
                header.AddAttribute(6, "class", BootstrapColor("text", Label_Color));
                header.AddContent(7, Label);
                header.CloseElement();
            }));
            // ChildContent is wrapped in another fragment rather than passed directly; when
            // ChildContent is null the wrapper adds nothing.
            builder.AddAttribute(8, "Card_Content", (RenderFragment)(content => content.AddContent(9, ChildContent)));
            builder.CloseComponent();
        }
    }
}
