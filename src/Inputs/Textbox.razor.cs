/*
 * Wraps a free-text field for a parent component. Each input event stores the text and forwards
 * it, key-up forwards its text unchanged, and focus-out and icon clicks report the latest stored
 * text. The parent's Value seeds the stored text and replaces it only when the parent passes a
 * different Value.
 */
using Microsoft.AspNetCore.Components;

using System.Collections.Generic;
using System.Threading.Tasks;

using static AmiLite.HtmlOptions;

namespace velmeTia.Inputs;

public partial class Textbox : ComponentBase
{
    /// <summary>
    /// Latest text seen by OnInput, or the Value the parent last changed. Focus-out and icon clicks
    /// report this, so the parent gets the typed text before Value catches up.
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

        // TryAdd keeps any disabled entry the parent already passed in Attributes. Disabled is
        // read only here, so later changes to it do not touch Attributes.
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
        await EventCallback_OnkeyUp.InvokeAsync(value);
    }

    private async Task OnInput(string value)
    {
        // Stored before the callback runs, so a focus-out right after sees this text.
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
}
