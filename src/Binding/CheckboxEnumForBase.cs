/*
 * Input base for a NonOui value whose string parsing converts the posted text straight to the
 * enum.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using AmiLite.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;

namespace velmeTia.Binding
{
    public partial class CheckboxEnumForBase : InputBase<NonOui>
    {
        protected override bool TryParseValueFromString(string value, [MaybeNullWhen(false)] out NonOui result, [NotNullWhen(false)] out string validationErrorMessage)
        {
            // Enum.Parse throws on text that is neither a NonOui member name nor a number, so a
            // bad value surfaces as an exception, not as a validation message; every return
            // reports success.
            result = Enum.Parse<NonOui>(value);
            validationErrorMessage = null;
            return true;
        }
    }
}
