/*
 * Holds a five-digit code for a parent component. Typed text is stripped to its ASCII digits, and
 * only when exactly five remain is it stored and passed to the input callback. Focus-out and icon
 * clicks report the last stored code, and key-up forwards the raw text. A different Value from the
 * parent replaces the stored code.
 */
using Microsoft.AspNetCore.Components;

using System.Collections.Generic;
using System.Threading.Tasks;

using static AmiLite.HtmlOptions;
using System.Linq;

namespace velmeTia.Inputs;

public partial class PostalCode : ComponentBase
{
    /// <summary>
    /// Last accepted five-digit code, or the Value the parent last changed. It starts as Value,
    /// which is not checked for digits or length.
    /// </summary>
    private string ValueTemp;
    /// <summary>Value as the parent last passed it.</summary>
    private string ValueGiven;

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> Attributes { get; set; } = new();

    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public string Value { get; set; }

    [Parameter]
    public WebColor Color { get; set; } = WebColor.Secondary;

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

        if (Disabled)
            _ = Attributes.TryAdd("disabled", "disabled");
    }

    protected override void OnParametersSet()
    {
        // A Value the parent changes replaces the typed text; the same Value passed again keeps it.
        if (Value != ValueGiven)
            ValueTemp = ValueGiven = Value;
    }

    private async Task OnkeyUp(string value)
    {
        // Forwards the raw, unfiltered text, so the parent may see letters or separators here.
        await EventCallback_OnkeyUp.InvokeAsync(value);
    }

    private async Task OnInput(string value)
    {
        // Only '0' to '9' are kept, so other characters are dropped. Example: "123-45" becomes
        // "12345".
        string text = new(value.ToCharArray().Where(x => x == '0' || x == '1' || x == '2' || x == '3' || x == '4' || x == '5' || x == '6' || x == '7' || x == '8' || x == '9').ToArray());

        // For any other digit count, ValueTemp stays as it was and the parent is not notified. So
        // "1234" mid-typing and "123456" are ignored, and focus-out still reports the previous
        // code.
        if (text.Length != 5)
            return;

        ValueTemp = text;
        await EventCallback_OnInput.InvokeAsync(text);
    }

    private async Task OnFocusOut()
    {
        await EventCallback_OnFocusOut.InvokeAsync(ValueTemp);
    }

    private async Task Icon_Onclick()
    {
        await EventCallback_OnClickIcon.InvokeAsync(ValueTemp);
    }
}
