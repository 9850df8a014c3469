using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using AmiLite.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;

namespace velmeTia.Binding
{
    public class CheckboxEnumForBase : InputBase<NonOui>
    {
        [Parameter]
        [Required]
        public string Id { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected bool Checked_OnInitialized { get; set; }

        protected override void OnInitialized()
        {
            // Captured once at start. Later changes to CurrentValue do not update this flag.
            Checked_OnInitialized = CurrentValue == NonOui.Oui ? true : false;   
        }

        protected void Checkbox_Onchange(bool Checked)
        {
            // Setting CurrentValue through InputBase raises ValueChanged and notifies the edit
            // context.
            CurrentValue = (Checked == true) ? NonOui.Oui : NonOui.Non;
        }

        protected override bool TryParseValueFromString(string value, [MaybeNullWhen(false)] out NonOui result, [NotNullWhen(false)] out string validationErrorMessage)
        {
            result = (NonOui)Convert.ChangeType(value, typeof(NonOui));
            validationErrorMessage = null;
            return true;
        }
    }
}
