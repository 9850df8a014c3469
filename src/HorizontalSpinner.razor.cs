/*
 * Renders a spinner wrapper. While Visible is true, which is the default, it holds a loader with
 * nine empty divs; otherwise it holds a single "end" div.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace velmeTia
{
   public class HorizontalSpinner : ComponentBase
   {
      [Parameter]
      public bool Visible { get; set; } = true;

      protected override void BuildRenderTree(RenderTreeBuilder builder)
      {
         if (Visible)
         {
            builder.AddMarkupContent(0, "<div class=\"spinner wrapper\"><div class=\"loader\"><div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div></div></div>");
         }
         else
         {
            // Hiding the spinner swaps its markup instead of removing it, so the wrapper stays in
            // the page.
            builder.AddMarkupContent(1, "<div class=\"spinner wrapper\"><div class=\"end\"><div></div></div></div>");
         }
      }
   }
}
