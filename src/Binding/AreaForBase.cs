/*
 * Partial string input base that, after each parameter update, clears Textbox_Is_Empty when the
 * bound value holds text.
 */
using AmiLite.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Diagnostics.CodeAnalysis;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{
    public partial class AreaForBase : InputBase<string>
    {
        protected override void OnParametersSet() 
        { 
            // A null or empty value leaves the flag as it was.
            if(string.IsNullOrEmpty(CurrentValue)==false)
            {
                Textbox_Is_Empty = false;
            }
        }


    }
}
