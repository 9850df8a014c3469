/*
 * Wraps the Input component as a colour input (InputType "color") with an optional Fontawesome
 * icon. It passes the parent's parameters down and relays key-up, input, focus-out and icon-click
 * events to the parent. Input events store their text in ValueTemp, which focus-out and icon-click
 * then report. ValueGiven lets OnParametersSet replace that text only when the parent passes a
 * different Value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia.Inputs
{
  public class Colorbox : ComponentBase
  {
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object?> Attributes { get; set; } = new();

    /// <summary>
    /// Holds the most recent value from the input or from a changed parent Value, and both
    /// OnFocusOut and Icon_Onclick hand it to the parent.
    /// </summary>
    private string? ValueTemp;
    /// <summary>Value as the parent last passed it.</summary>
    private string? ValueGiven;

    [Parameter]
    public string? Label { get; set; }

    [Parameter]
    public string? Value { get; set; }

    [Parameter]
    public WebColor Color { get; set; } = WebColor.primary;

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public EventCallback<string?> EventCallback_OnkeyUp { get; set; }
    [Parameter]
    public EventCallback<string?> EventCallback_OnInput { get; set; }
    [Parameter]
    public EventCallback<string?> EventCallback_OnFocusOut { get; set; }
    [Parameter]
    public EventCallback<string?> EventCallback_OnClickIcon { get; set; }
    [Parameter]
    public string? Fontawesome { get; set; }

    protected override void OnInitialized()
    {
      ValueTemp = Value;
      // This is added once, so the attribute follows Disabled as it was at first initialization;
      // an existing "disabled" entry is kept.
      if (Disabled) Attributes.TryAdd("disabled", "disabled");
    }

    protected override void OnParametersSet()
    {
      // A Value the parent changes replaces the typed text; the same Value passed again keeps it.
      if (Value != ValueGiven)
        ValueTemp = ValueGiven = Value;
    }

    async Task OnkeyUp(string? value) => await EventCallback_OnkeyUp.InvokeAsync(value);
    async Task OnInput(string? value)
    {
      ValueTemp = value;
      await EventCallback_OnInput.InvokeAsync(value);
    }
    private async Task OnFocusOut() => await EventCallback_OnFocusOut.InvokeAsync(ValueTemp);
    /// <summary>
    /// Like focus-out, this reports ValueTemp, so a click right after typing sends the typed value
    /// even before the parent has passed it back.
    /// </summary>
    private async Task Icon_Onclick() => await EventCallback_OnClickIcon.InvokeAsync(ValueTemp);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.OpenComponent<Input>(0);
      builder.AddAttribute(1, "Label", Label);
      builder.AddAttribute(2, "Value", Value);
      builder.AddAttribute(3, "Attributes", Attributes);
      builder.AddAttribute(4, "Color", Color);
      builder.AddAttribute(5, "Text_Color", Color);
      builder.AddAttribute(6, "Disabled", Disabled);
      builder.AddAttribute(7, "Fontawesome", Fontawesome);
      builder.AddAttribute(8, "InputType", "color");
      // Each handler is created with this component as receiver, so Colorbox re-renders after the
      // callback runs.
      builder.AddAttribute(9, "EventCallback_OnClickIcon", EventCallback.Factory.Create<string?>(this, Icon_Onclick));
      builder.AddAttribute(10, "EventCallback_OnFocusOut", EventCallback.Factory.Create<string?>(this, OnFocusOut));
      builder.AddAttribute(11, "EventCallback_OnInput", EventCallback.Factory.Create<string?>(this, OnInput));
      builder.AddAttribute(12, "EventCallback_OnkeyUp", EventCallback.Factory.Create<string?>(this, OnkeyUp));
      builder.CloseComponent();
    }
  }
}
