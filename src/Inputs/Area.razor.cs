/*
 * Wraps the Input component as a multi-line text area with a fixed row count. It passes the
 * parent's parameters down and relays key-up, input and focus-out events to the parent's
 * callbacks. ValueTemp keeps the latest typed text so that focus-out can report it, and ValueGiven
 * lets OnParametersSet tell a new parent Value from a repeated one.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia.Inputs
{
  public class Area : ComponentBase
  {
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object?> Attributes { get; set; } = new();

    /// <summary>
    /// Holds the latest text from the input or from a changed parent Value, and OnFocusOut reports
    /// this field rather than Value.
    /// </summary>
    private string? ValueTemp;
    /// <summary>Value as the parent last passed it.</summary>
    private string? ValueGiven;

    [Parameter]
    public string? Label { get; set; }

    [Parameter]
    public string? Value { get; set; }

    [Parameter]
    public int MultiLine_Rows { get; set; } = 5;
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


    protected override void OnInitialized()
    {
      ValueTemp = Value;
      // This runs once, at initialization, and TryAdd keeps any "disabled" entry the parent
      // already passed.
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

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.OpenComponent<Input>(0);
      builder.AddAttribute(1, "Label", Label);
      // The parent's Value is passed down, not ValueTemp: if the parent passes "a", the user types
      // "ab" and the parent re-renders with "a", then ValueGiven stays "a", ValueTemp stays "ab"
      // and focus-out reports "ab".
      builder.AddAttribute(2, "Value", Value);
      builder.AddAttribute(3, "Attributes", Attributes);
      builder.AddAttribute(4, "Color", Color);
      // Color feeds both the Color and the Text_Color parameters.
      builder.AddAttribute(5, "Text_Color", Color);
      builder.AddAttribute(6, "Disabled", Disabled);
      builder.AddAttribute(7, "MultiLine_Rows", MultiLine_Rows);
      builder.AddAttribute(8, "EventCallback_OnFocusOut", EventCallback.Factory.Create<string?>(this, OnFocusOut));
      builder.AddAttribute(9, "EventCallback_OnInput", EventCallback.Factory.Create<string?>(this, OnInput));
      builder.AddAttribute(10, "EventCallback_OnkeyUp", EventCallback.Factory.Create<string?>(this, OnkeyUp));
      builder.CloseComponent();
    }
  }
}
