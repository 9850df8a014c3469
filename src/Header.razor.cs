/*
 * Renders a page header with a background colour plus CustomClass and CustomStyle, places
 * ChildContent in a full-width container inside it, and adds a horizontal rule after it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia
{
   public class Header : ComponentBase
   {
      [Parameter]
      public RenderFragment? ChildContent { get; set; }
      [Parameter]
      public WebColor bgColor { get; set; }
      [Parameter]
      public string? CustomClass { get; set; }
      [Parameter]
      public string? CustomStyle { get; set; }

      protected override void BuildRenderTree(RenderTreeBuilder builder)
      {
         builder.OpenElement(0, "header");
         // bg-white only without a colour: both are !important in Bootstrap, where bg-white comes
         // later, so it would hide the colour.
         builder.AddAttribute(1, "class", $"{(bgColor == WebColor.None ? "bg-white" : BootstrapColor("bg", bgColor))} {CustomClass}");
         builder.AddAttribute(2, "style", CustomStyle);
         builder.OpenElement(3, "div");
         builder.AddAttribute(4, "class", "container-fluid");
         builder.AddContent(5, ChildContent);
         builder.CloseElement();
         builder.CloseElement();
         // The rule is a sibling that follows the header, not part of it, so the header's colour
         // and classes do not apply to it.
         builder.AddMarkupContent(6, "\r\n<hr class=\"m-0 p-0\">");
      }
   }
}
