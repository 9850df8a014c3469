using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using static AmiLite.HtmlOptions;

namespace velmeTia.Inputs;

public partial class Input : ComponentBase
{
    private string Id;
    /// <summary>
    /// Latest text seen by OnInput, or the Value the parent last changed. Focus-out and icon clicks
    /// report this, not Value, so the parent gets what is typed even before the change event
    /// updates Value.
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
    public float Value_Int { get; set; }

    [Parameter]
    public WebColor Color { get; set; } = WebColor.Secondary;

    [Parameter]
    public WebColor Text_Color { get; set; } = WebColor.Light;

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public string InputType { get; set; }

    [Parameter]
    public int MultiLine_Rows { get; set; }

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

        // A 16-byte GUID gives 24 Base64 characters, and the first 10 are kept. '/' and '+' become
        // '-' so the id works as an HTML id and in the label's "for".
        Id = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Replace("/", "-").Replace("+", "-").Substring(0, 10);

        // Checked only at initialization, so a later change to Disabled does not touch Attributes.
        // TryAdd keeps any "disabled" entry the parent already passed.
        if (Disabled)
            _ = Attributes.TryAdd("disabled", "disabled");
    }

    protected string GetCssClass()
    {
        // Gives "" when there is no "class" entry or its value is null or empty.
        return Attributes != null && Attributes.TryGetValue("class", out object value) && !string.IsNullOrEmpty(Convert.ToString(value)) ? $"{value}" : "";
    }

    protected string GetStyle()
    {
        return Attributes != null && Attributes.TryGetValue("style", out object value) && !string.IsNullOrEmpty(Convert.ToString(value)) ? $"{value}" : "";
    }

    private async Task OnkeyUp(string value)
    {
        await EventCallback_OnkeyUp.InvokeAsync(value);
    }

    protected override void OnParametersSet()
    {
        // A Value the parent changes replaces the typed text; the same Value passed again keeps it.
        if (Value != ValueGiven)
            ValueTemp = ValueGiven = Value;
        base.OnParametersSet();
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
}
