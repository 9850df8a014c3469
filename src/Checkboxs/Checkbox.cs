/*
 * Renders a Font Awesome square icon followed by a span holding the label content, and clicking
 * either one toggles the checkbox. OnParametersSet turns State into an icon class. CheckChange
 * flips between checked and unchecked, updates the local state unless PreventDefault is set, and
 * then raises three callbacks in a fixed order. A short random id is made once at initialization
 * and is used for the span unless an id attribute is passed.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using AmiLite.Enums;
using System.Collections.Generic;
using static AmiLite.HtmlOptions;

namespace velmeTia.Checkboxs
{
    public class Checkbox : ComponentBase
    {
        [Parameter]
        public WebColor BGColor { get; set; } = WebColor.Secondary;

        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object> Attributes { get; set; }

        /// <summary>
        /// Generated id for the span, used only when no non-empty id attribute is captured.
        /// </summary>
        private string Id;
        /// <summary>
        /// Icon class derived from State by OnParametersSet and read by BuildRenderTree.
        /// </summary>
        private string checkClass;

        [Parameter]
        public CheckState  State { get; set; }
 
        [Parameter]
        public bool PreventDefault { get; set; } = false;

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public EventCallback EventCallback { get; set; }

        [Parameter]
        public EventCallback<CheckState> EventCallback_CheckChange { get; set; }


        [Parameter]
        public EventCallback<bool> EventCallback_Bool { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; } = null;


        protected override void OnInitialized()
        {
            // A 16-byte Guid encodes to 24 Base64 characters; replacing '/' and '+' with '-' and
            // keeping the first 10 gives a 10-character id of letters, digits and '-'.
            Id = Convert.ToBase64String(Guid.NewGuid().ToByteArray())
                        .Replace("/", "-")
                        .Replace("+", "-").Substring(0, 10);
        }

        protected override void OnParametersSet()
        {
            // Indeterminate shows the same empty square as unchecked; a State outside these three
            // cases keeps the previous class.
            switch (State)
            {
                case CheckState.Unchedk:
                    checkClass = "far fa-square";
                    break;
                case CheckState.Check:
                    checkClass = "far fa-check-square";
                    break;
                case CheckState.Indeterminate:
                    checkClass = "far fa-square";
                    break;
            }
        }

        public async Task CheckChange()
        {
            if (Disabled == false)
            {
                // Any state other than Unchedk toggles to Unchedk, Indeterminate included; for
                // example, clicking an Indeterminate box requests Unchedk, while clicking an
                // unchecked one requests Check.
                var StateTemp = State == CheckState.Unchedk ? CheckState.Check : CheckState.Unchedk;
                // With PreventDefault set, the icon keeps its state and only the callbacks receive
                // the requested one, so the display changes only when a new State parameter
                // arrives.
                if (PreventDefault == false)
                {
                    State = StateTemp;
                    // Calling OnParametersSet recomputes checkClass for the new State so the
                    // re-render after the click draws it; the parent's next parameter update
                    // replaces State again.
                    OnParametersSet();
                }

                // The callbacks run one after another, each awaited: first the new state, then
                // whether it is checked, then the plain notification.
                await EventCallback_CheckChange.InvokeAsync(StateTemp);
                await EventCallback_Bool.InvokeAsync(StateTemp == CheckState.Check);
                await EventCallback.InvokeAsync();
            }
        }

        /// <summary>
        /// GetId, GetCssClass and GetStyle each return a captured attribute when it converts to a
        /// non-empty string; GetId falls back to the generated Id, while the other two fall back to
        /// an empty string.
        /// </summary>
        protected string GetId()
        {
            if (Attributes != null && Attributes.TryGetValue("id", out var value))
            {
                string attributeValue = Convert.ToString(value) ?? string.Empty;
                if (!string.IsNullOrEmpty(attributeValue))
                {
                    return $"{value}";
                }

            }
            return Id;
        }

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
            builder.OpenElement(0, "i");
            // The captured class and style go on the icon only and the id goes on the span. When
            // disabled, both elements still render with a no-entry cursor, but CheckChange does
            // nothing.
            builder.AddAttribute(1, "class", $"{checkClass} {BootstrapColor("text", BGColor)} {(Disabled ? "cursor-no" : "cursor-pointer")} my-auto {GetCssClass()} me-1");
            builder.AddAttribute(2, "style", GetStyle());
            builder.AddAttribute(3, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, CheckChange));
            builder.CloseElement();
            builder.AddMarkupContent(4, "\r\n");
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "id", GetId());
            builder.AddAttribute(7, "class", $"{(Disabled ? "cursor-no" : "cursor-pointer")} {BootstrapColor("text", BGColor)}");
            builder.AddAttribute(8, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, CheckChange));
            builder.AddContent(9, ChildContent);
            builder.CloseElement();
        }

    }
}
