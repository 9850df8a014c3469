/*
 * Number input base holding a double value with its display settings and Min, Max and Step bounds,
 * which default to 0, 100 and 1. Its focus, focus-out and key-press handlers forward to the
 * matching callbacks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Threading.Tasks;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{
    public class NumberForBase : InputBase<double>
    {
        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public WebSize Size { get; set; } = WebSize.NormalSize;

        [Parameter]
        public int Margin_top { get; set; } = 3;

        [Parameter]
        public int Margin_bottom { get; set; } = 3;

        [Parameter]
        public bool ReadOnly { get; set; }

        [Parameter]
        public bool IsRequired { get; set; }

        [Parameter]
        public RenderFragment Icon { get; set; } = null;

        [Parameter]
        public EventCallback<string> Callback_Oniput { get; set; }

        [Parameter]
        public EventCallback Callback_Focusout { get; set; }

        [Parameter]
        public EventCallback Callback_Focus { get; set; }

        [Parameter]
        public EventCallback Callback_KeyPress { get; set; }

        [Parameter]
        public double Min { get; set; }


        [Parameter]
        public double Max { get; set; } = 100;

        [Parameter]
        public double Step { get; set; } = 1;

        /// <summary>
        /// Each handler awaits its callback; a callback the parent never assigned completes without
        /// doing anything.
        /// </summary>
        protected async Task OnFocus()
        {
            await Callback_Focus.InvokeAsync();
        }

        protected async Task OnFocusout()
        {
            await Callback_Focusout.InvokeAsync();
        }

        protected async Task OnKeyPress()
        {
            await Callback_KeyPress.InvokeAsync();
        }

        protected override bool TryParseValueFromString(string value, out double result, out string validationErrorMessage)
        {
            // The incoming text is ignored and the result is the current value, so parsing from a
            // string leaves the value unchanged and never reports an error.
            result = CurrentValue;
            validationErrorMessage = null;
            return true;
        }
    }
}
