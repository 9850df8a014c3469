/*
 * Wraps the Input component as a date input, converting between the DateTime Value and the
 * "yyyy-MM-dd" text the input works with. Text from input and focus-out events is parsed with that
 * exact format, and only a full match raises the typed OnInput or OnFocusOut callback. An input
 * event also stores the parsed date in Value, so the next render shows it. Icon clicks report the
 * current Value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Globalization;
using static AmiLite.HtmlOptions;

namespace velmeTia.Inputs
{
  public class DateTimeInput : ComponentBase
  {
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object?> Attributes { get; set; } = new();

    [Parameter]
    public string? Label { get; set; }

    [Parameter]
    public DateTime Value { get; set; }

    [Parameter]
    public WebColor Color { get; set; } = WebColor.primary;

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public string? Fontawesome { get; set; }

    [Parameter]
    public EventCallback<DateTime> OnInput { get; set; }

    [Parameter]
    public EventCallback<DateTime> OnFocusOut { get; set; }
    [Parameter]
    public EventCallback<DateTime> OnClickIcon { get; set; }

    protected override void OnInitialized()
    {
      if (Disabled) Attributes.TryAdd("disabled", "disabled");
    }

    /// <summary>
    /// Parsed as the input handler does: text that is not a complete date raises nothing.
    /// </summary>
    async Task Input_FocusOut(string? value)
    {
      if (DateTime.TryParseExact(value, "yyyy-MM-dd", null, DateTimeStyles.None, out DateTime date))
        await OnFocusOut.InvokeAsync(date);
    }
    async Task Input_Input(string? value)
    {
      // A null provider means the current culture is used, and an entry such as a lone four-digit
      // year fails the exact match and leaves Value unchanged.
      if (DateTime.TryParseExact(value, "yyyy-MM-dd", null, DateTimeStyles.None, out DateTime date))
      {
        // The date is stored before OnInput is raised, so Input_ClickIcon and the next render use
        // the parsed date until the parent passes another Value.
        Value = date;
        await OnInput.InvokeAsync(Value);
      }
    }
    private async Task Input_ClickIcon() => await OnClickIcon.InvokeAsync(Value);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.OpenComponent<Input>(0);
      builder.AddAttribute(1, "Label", Label);
      // The value is formatted with the same pattern the handlers parse, so text sent back
      // round-trips through TryParseExact.
      builder.AddAttribute(2, "Value", Value.ToString("yyyy-MM-dd"));
      builder.AddAttribute(3, "Attributes", Attributes);
      builder.AddAttribute(4, "Color", Color);
      builder.AddAttribute(5, "Text_Color", Color);
      builder.AddAttribute(6, "Disabled", Disabled);
      builder.AddAttribute(7, "Fontawesome", Fontawesome);
      builder.AddAttribute(8, "InputType", "date");
      builder.AddAttribute(9, "EventCallback_OnClickIcon", EventCallback.Factory.Create<string?>(this, Input_ClickIcon));
      builder.AddAttribute(10, "EventCallback_OnFocusOut", EventCallback.Factory.Create<string?>(this, Input_FocusOut));
      // No key-up callback is passed on, unlike in Area and Colorbox.
      builder.AddAttribute(11, "EventCallback_OnInput", EventCallback.Factory.Create<string?>(this, Input_Input));
      builder.CloseComponent();
    }
  }
}
