/*
 * Holds an integer entry for a parent component. The parent's Value is clamped into a working
 * copy, and typed text is parsed into that copy. Focus-out or an icon click reports the copy
 * through the matching callback, while typing itself notifies the parent of nothing.
 */
using Microsoft.AspNetCore.Components;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using static AmiLite.HtmlOptions;

namespace velmeTia.Inputs;

public partial class Number : ComponentBase
{
    /// <summary>
    /// Working number that focus-out and icon clicks report. Zero replaces any typed text or given
    /// Value outside the accepted range.
    /// </summary>
    private int ValueTemp;
    /// <summary>Value as the parent last passed it.</summary>
    private int ValueGiven;

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> Attributes { get; set; } = new();

    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public int Value { get; set; }

    [Parameter]
    public WebColor Color { get; set; } = WebColor.Secondary;

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public EventCallback<int> EventCallback_OnFocusOut { get; set; }

    [Parameter]
    public EventCallback<int> EventCallback_OnClickIcon { get; set; }

    [Parameter]
    public string Fontawesome { get; set; }

    protected override void OnInitialized()
    {
        // Values above 9999999, and values of zero or less, become 0. Example: 12345678 and -4
        // both give 0, while 42 stays 42.
        ValueTemp = Value > 9999999 ? 0 : Value > 0 ? Value : 0;

        if (Disabled)
            _ = Attributes.TryAdd("disabled", "disabled");
    }

    protected override void OnParametersSet()
    {
        // A Value the parent changes replaces the typed number, by the same rule as above; the
        // same Value passed again keeps it.
        if (Value != ValueGiven)
        {
            ValueGiven = Value;
            ValueTemp = Value > 9999999 ? 0 : Value > 0 ? Value : 0;
        }
    }

    private void OnInput(string value)
    {
        // Text longer than seven characters, or text that is not an integer, gives 0. Examples:
        // "12345678" and "4a" both give 0, while "-5" parses to -5.
        ValueTemp = value.Length > 7 || !int.TryParse(value, out int number) ? 0 : number;
    }

    private async Task OnFocusOut()
    {
        // A number whose decimal text is longer than seven characters is reset to 0 before it is
        // reported.
        ValueTemp = ValueTemp.ToString().Length > 7 ? 0 : ValueTemp;

        await EventCallback_OnFocusOut.InvokeAsync(ValueTemp);
    }

    private async Task Icon_Onclick()
    {
        await EventCallback_OnClickIcon.InvokeAsync(ValueTemp);
    }
}
