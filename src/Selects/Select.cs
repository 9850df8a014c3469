/*
 * Renders a label, a form-control box showing Value, and, while the private IsOpen flag is set, an
 * absolutely positioned panel holding ChildContent under the box. A click on the box flips IsOpen
 * unless Disabled; a click anywhere inside the panel, including on a choice that ChildContent
 * draws, bubbles to the panel's handler and closes it. What a choice sets is left to ChildContent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using static AmiLite.HtmlOptions;

namespace velmeTia.Selects;

/// <summary>
/// Drop-down list: a click on the shown Value opens the list of choices that ChildContent renders,
/// unless Disabled; a pick in the list closes it.
/// </summary>
public class Select : ComponentBase
{
   [Parameter(CaptureUnmatchedValues = true)]
   public Dictionary<string, object>? Attributes { get; set; }
   [Parameter]
   public string? Label { get; set; }
   [Parameter]
   public string? Value { get; set; }
   [Parameter]
   public WebColor Color { get; set; } = WebColor.Light_Dark;
   [Parameter]
   public WebColor TextColor { get; set; }
   [Parameter]
   public bool Disabled { get; set; }
   [Parameter]
   public RenderFragment? ChildContent { get; set; }

   /// <summary>
   /// Kept only in this instance and starts false; each click handler is followed by a re-render,
   /// which is what shows or hides the panel.
   /// </summary>
   bool IsOpen;

   protected string GetCssClass()
   {
      if (Attributes != null && Attributes.TryGetValue("class", out object? value) && !string.IsNullOrEmpty(Convert.ToString(value)))
         return $"{value}";
      return "";
   }
   protected string GetStyle()
   {
      if (Attributes != null && Attributes.TryGetValue("style", out object? value) && !string.IsNullOrEmpty(Convert.ToString(value)))
         return $"{value}";
      return "";
   }

   void Value_Onclick()
   {
      // Disabled only blocks this toggle; a panel already open stays open until a click inside it.
      if (!Disabled) IsOpen = !IsOpen;
   }

   protected override void BuildRenderTree(RenderTreeBuilder builder)
   {
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "btn-group w-100 position-relative " + GetCssClass());
      builder.AddAttribute(2, "style", GetStyle());
      builder.OpenElement(3, "label");
      builder.AddAttribute(4, "class", "elem-form-group-label-up " + BootstrapColor("text", Color));
      builder.AddContent(5, Label);
      builder.CloseElement();
      builder.OpenElement(6, "div");
      // With the default Light_Dark colour and no TextColor this reads "form-control
      // border-light-dark  cursor-pointer".
      builder.AddAttribute(7, "class", $"form-control {BootstrapColor("border", Color)} {BootstrapColor("text", TextColor)} {(Disabled ? "cursor-no" : "cursor-pointer")}");
      builder.AddAttribute(8, "style", Disabled ? "opacity:0.6" : "");
      builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Value_Onclick));
      builder.AddContent(10, Value);
      builder.AddMarkupContent(11, "<i class=\"fas fa-sort-down dropdownfull_icon\"></i>");
      builder.CloseElement();
      if (IsOpen)
      {
         builder.OpenElement(12, "div");
         builder.AddAttribute(13, "class", "position-absolute w-100 top-100 start-0");
         // Lifts the panel above content that follows the control.
         builder.AddAttribute(14, "style", "z-index:3");
         builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => IsOpen = false));
         builder.AddContent(16, ChildContent);
         builder.CloseElement();
      }
      builder.CloseElement();
   }
}
