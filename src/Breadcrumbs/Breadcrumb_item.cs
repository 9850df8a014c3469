/*
 * Renders one breadcrumb link as an anchor. Its class combines a text color, a pointer cursor, an
 * underline when the item is selected, and any class passed as an unmatched attribute. Clicking
 * the anchor invokes OnClick with the item's Id.
 */
using System;
using System.Collections.Generic;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using static AmiLite.HtmlOptions;

namespace velmeTia.Breadcrumbs
{
    public class Breadcrumb_item : ComponentBase
    {
	    [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object> Attributes { get; set; }

        [Parameter]
        public int Id { get; set; }

        [Parameter]
        public bool IsSelected { get; set; } = false;

        [Parameter]
        public WebColor Color { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; } = null;

        [Parameter]
        public EventCallback<int> OnClick { get; set; }

        /// <summary>
        /// Returns the captured class as text, or an empty string when there are no attributes, no
        /// class key, or a value that converts to null or empty.
        /// </summary>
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

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "a");
            // Only the captured class reaches the anchor; other unmatched attributes such as style
            // are not added. Empty parts leave extra spaces, which a class list ignores.
            builder.AddAttribute(1, "class", $"nav-link {BootstrapColor("text", Color)} cursor-pointer {(IsSelected == true ? "text-decoration-underline" : "")} {GetCssClass()}");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick.InvokeAsync(Id)));
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
        }
    }
}
