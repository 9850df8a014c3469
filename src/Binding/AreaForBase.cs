using AmiLite.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Diagnostics.CodeAnalysis;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{
    /// <summary>
    /// Text area base. Textbox_Is_Empty is exposed to the markup and set by focus and value
    /// changes.
    /// </summary>
    public class AreaForBase : InputBase<string>
    {
        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public WebSize Size { get; set; } = WebSize.NormalSize;

        [Parameter]
        public EventCallback<string> CallBackOniput { get; set; }

        [Parameter]
        public int Rows { get; set; }

        [Parameter]
        public int Margin_top { get; set; } = 3;

        [Parameter]
        public int Margin_bottom { get; set; } = 3;

        [Parameter]
        public bool Required { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        protected bool Textbox_Is_Empty { get; set; }

        protected override void OnInitialized()
        {
            Textbox_Is_Empty = string.IsNullOrEmpty(CurrentValue);
        }

        protected override void OnParametersSet() 
        { 
            // This only clears the flag. A parameter change to an empty value leaves it as it was
            // until focus leaves.
            if(string.IsNullOrEmpty(CurrentValue)==false)
            {
                Textbox_Is_Empty = false;
            }
        }

        

        protected void OnFocus()
        {
            // Focus marks the box as not empty even with no text, until focus leaves again.
            Textbox_Is_Empty = false;

        }

        protected void OnFocusout()
        {
            Textbox_Is_Empty = string.IsNullOrEmpty(CurrentValue);
        }

        protected override bool TryParseValueFromString(string value, out string result, out string validationErrorMessage)
        {
            // Never reports a validation error. The result is the existing CurrentValue.
            result = CurrentValue;
            validationErrorMessage = null;
            return true;
        }

    }
}
