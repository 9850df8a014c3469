/*
 * Renders one list-group row as an outer div that holds a focusable left cell and a focusable
 * right cell. The left cell raises OnClick unless Disabled is set, and arrow keys pressed in
 * either cell raise OnGoUp or OnGoDown. Only the "class" and "style" entries of the captured
 * attributes reach the markup: the class is appended to the row's own classes and the style
 * becomes the row's style.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using static AmiLite.HtmlOptions;

namespace velmeTia.ListGroups
{
  public class ListGroup_Items : ComponentBase
  {
    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object>? Attributes { get; set; }

    [Parameter]
    public bool Active { get; set; }
    [Parameter]
    public WebColor ActiveBgColor { get; set; } = WebColor.primary;

    [Parameter]
    public RenderFragment? ListGroup_Item_Left { get; set; }
    [Parameter]
    public RenderFragment? ListGroup_Item_Right { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public EventCallback OnGoUp { get; set; }

    [Parameter]
    public EventCallback OnGoDown { get; set; }

    protected override void OnInitialized()
    {
      base.OnInitialized();
      // ChildContent fills the left cell when no ListGroup_Item_Left was given, and this runs only
      // once, at initialization.
      ListGroup_Item_Left = ListGroup_Item_Left == null ? ChildContent : ListGroup_Item_Left;
    }

    async Task ListGroupItemClick()
    {
      if (!Disabled)
      {
        // Only the click is gated by Disabled; OnKeyDown raises its events whatever Disabled is.
        await OnClick.InvokeAsync();
      }
    }

    private async Task OnKeyDown(KeyboardEventArgs e)
    {
      // Key names are compared exactly, and any other key, such as "Enter", does nothing.
      if (e.Key == "ArrowUp")
      {
        await OnGoUp.InvokeAsync();
      }
      else if (e.Key == "ArrowDown")
      {
        await OnGoDown.InvokeAsync();
      }
    }

    /// <summary>
    /// Returns the "class" entry as text, and an entry whose Convert.ToString result is null or
    /// empty gives "", the same as a missing entry.
    /// </summary>
    protected string GetCssClass() =>
        Attributes != null
            && Attributes.TryGetValue("class", out var value)
            && !string.IsNullOrEmpty(Convert.ToString(value))
                ? $"{value}"
                : "";

    protected string GetStyle() =>
        Attributes != null
            && Attributes.TryGetValue("style", out var value)
            && !string.IsNullOrEmpty(Convert.ToString(value))
                ? $"{value}"
                : "";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.OpenElement(0, "div");
      // The parts are joined with fixed spaces even when they are empty, so Active false, Disabled
      // true and class "x" give "list_group  disabled x".
      builder.AddAttribute(1, "class", "list_group " + (Active ? "active " + BootstrapColor("bg", ActiveBgColor) : "") + " " + (Disabled ? "disabled" : "") + " " + GetCssClass());
      // The style attribute is always written, as an empty string when no style was passed.
      builder.AddAttribute(2, "style", GetStyle());

      builder.OpenElement(3, "div");
      builder.AddAttribute(4, "class", "list_group_item_left");
      builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ListGroupItemClick));
      builder.AddAttribute(6, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
      builder.AddAttribute(7, "tabindex", "0");
      builder.OpenElement(8, "span");
      builder.AddAttribute(9, "class", "my-auto");
      builder.AddContent(10, ListGroup_Item_Left);
      builder.CloseElement();
      builder.CloseElement();

      builder.AddMarkupContent(11, "\r\n   ");

      builder.OpenElement(12, "div");
      builder.AddAttribute(13, "class", "list_group_item_right");
      // The right cell gets keyboard handling and focus but no click handler.
      builder.AddAttribute(14, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
      builder.AddAttribute(15, "tabindex", "0");
      builder.OpenElement(16, "span");
      builder.AddAttribute(17, "class", "my-auto");
      builder.AddContent(18, ListGroup_Item_Right);
      builder.CloseElement();
      builder.CloseElement();

      builder.CloseElement();
    }
  }
}
