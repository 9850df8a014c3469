/*
 * Renders a Bootstrap card from a parent's fragments: an outer div whose classes join the border
 * colour with any class the caller passed, an optional header div, and a body div. Only the
 * captured class and style attributes reach the markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia.Cards
{
    /// <summary>
    /// Bootstrap card: Card_Header in the card header, when given, and Card_Content in the body.
    /// </summary>
    public class Card : ComponentBase
    {
        /// <summary>
        /// Catches every attribute the caller sets that isn't a declared parameter; GetCssClass and
        /// GetStyle read only "class" and "style" from it, and any other key is dropped.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object>? Attributes { get; set; }

        [Parameter]
        public WebColor Card_Color { get; set; }

        [Parameter]
        public RenderFragment? Card_Header { get; set; }

        [Parameter]
        public RenderFragment? Card_Content { get; set; }

        protected string GetCssClass()
        {
            if (Attributes != null && Attributes.TryGetValue("class", out var value) && !string.IsNullOrEmpty(Convert.ToString(value)))
                return $"{value}";
            return "";
        }

        protected string GetStyle()
        {
            if (Attributes != null && Attributes.TryGetValue("style", out var value) && !string.IsNullOrEmpty(Convert.ToString(value)))
                return $"{value}";
            return "";
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // With Card_Color Danger and class "mt-2" this gives "card border-danger mt-2"; with
            // None the colour part is empty and only extra spaces remain.
            builder.AddAttribute(1, "class", $"card {BootstrapColor("border", Card_Color)} {GetCssClass()}");
            builder.AddAttribute(2, "style", GetStyle());
            if (Card_Header != null)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "card-header");
                builder.AddContent(5, Card_Header);
                builder.CloseElement();
            }
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card-body");
            builder.AddContent(8, Card_Content);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
