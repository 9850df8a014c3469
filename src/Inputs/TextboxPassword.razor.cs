/*
 * Wraps the Input component as a password field. It forwards label, value, color, disabled state,
 * icon and captured attributes, and relays Input's four callbacks to the parent. Input and keyup
 * events pass on the value that Input reports, while focus-out and icon clicks send the locally
 * tracked text instead. OnInitialized and OnParametersSet keep that tracked text in step with the
 * Value the parent passes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia.Inputs
{
    public class TextboxPassword : ComponentBase
    {
        /// <summary>
        /// Holds the last value seen from input events, or a new Value passed in. The focus-out and
        /// icon callbacks send this instead of Value, so they report what was typed even if the
        /// parent never writes it back.
        /// </summary>
        private string ValueTemp;
        /// <summary>Value as the parent last passed it.</summary>
        private string ValueGiven;

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public WebColor Color { get; set; } = WebColor.Info;

        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> Attributes { get; set; } = new Dictionary<string, object>();

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public EventCallback<string> EventCallback_OnkeyUp { get; set; }

        [Parameter]
        public EventCallback<string> EventCallback_OnInput { get; set; }

        [Parameter]
        public EventCallback<string> EventCallback_OnFocusOut { get; set; }

        [Parameter]
        public EventCallback<string> EventCallback_OnClickIcon { get; set; }

        [Parameter]
        public string Fontawesome { get; set; }

        protected override void OnInitialized()
        {
            ValueTemp = Value;
            if (Disabled == true)
            {
                // Added once, at initialization. TryAdd leaves an existing disabled key among the
                // captured attributes untouched, and a later change of Disabled reaches Input only
                // through the Disabled parameter.
                Attributes.TryAdd("disabled", "disabled");
            }
        }

        protected override void OnParametersSet()
        {
            // A Value the parent changes replaces the typed text; the same Value passed again
            // keeps it.
            if (Value != ValueGiven)
                ValueTemp = ValueGiven = Value;
        }

        /// <summary>
        /// Keyup is relayed without touching ValueTemp; only input events update it.
        /// </summary>
        private async Task OnkeyUp(string value)
        {
            await EventCallback_OnkeyUp.InvokeAsync(value);
        }

        private async Task OnInput(string value)
        {
            ValueTemp = value;
            await EventCallback_OnInput.InvokeAsync(value);
        }

        private async Task OnFocusOut()
        {
            await EventCallback_OnFocusOut.InvokeAsync(ValueTemp);
        }

        private async Task Icon_Onclick()
        {
            await EventCallback_OnClickIcon.InvokeAsync(ValueTemp);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Input>(0);
            builder.AddAttribute(1, "Label", Label);
            // Input receives Value as the parent gave it, not ValueTemp.
            builder.AddAttribute(2, "Value", Value);
            builder.AddAttribute(3, "Attributes", Attributes);
            builder.AddAttribute(4, "Color", Color);
            // The text color is the same Color as the field color.
            builder.AddAttribute(5, "Text_Color", Color);
            builder.AddAttribute(6, "Disabled", Disabled);
            builder.AddAttribute(7, "Fontawesome", Fontawesome);
            builder.AddAttribute(8, "InputType", "password");
            // Icon_Onclick and OnFocusOut take no arguments, so the string Input passes is dropped
            // and ValueTemp is sent instead.
            builder.AddAttribute(9, "EventCallback_OnClickIcon", EventCallback.Factory.Create<string>(this, Icon_Onclick));
            builder.AddAttribute(10, "EventCallback_OnFocusOut", EventCallback.Factory.Create<string>(this, OnFocusOut));
            builder.AddAttribute(11, "EventCallback_OnInput", EventCallback.Factory.Create<string>(this, OnInput));
            builder.AddAttribute(12, "EventCallback_OnkeyUp", EventCallback.Factory.Create<string>(this, OnkeyUp));
            builder.CloseComponent();
        }
    }
}
