/*
 * Renders an anchor element that has no href and forwards each click to the OnClick callback. The
 * caller's unmatched attributes are captured into Attributes, but only "class" and "style" are
 * read back, through GetCssClass and GetStyle, so any other captured attribute does not reach the
 * element.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace velmeTia
{
   public class A : ComponentBase
   {
      [Parameter(CaptureUnmatchedValues = true)]
      public Dictionary<string, object> Attributes { get; set; } = new Dictionary<string, object>();

      [Parameter]
      public RenderFragment? ChildContent { get; set; }
      [Parameter]
      public EventCallback OnClick { get; set; }

      protected string GetCssClass()
      {
         if (Attributes != null)
         {
            // A missing key, or a value whose string form is null or empty, gives an empty string;
            // otherwise the value's string form is returned.
            if (Attributes.TryGetValue("class", out object? value))
            {
               var attributeValue = Convert.ToString(value);
               if (!string.IsNullOrEmpty(attributeValue)) return $"{value}";
            }
         }
         return "";
      }

      protected string GetStyle()
      {
         if (Attributes != null)
         {
            if (Attributes.TryGetValue("style", out object? value))
            {
               var attributeValue = Convert.ToString(value);
               if (!string.IsNullOrEmpty(attributeValue)) return $"{value}";
            }
         }
         return "";
      }

      protected override void BuildRenderTree(RenderTreeBuilder builder)
      {
         builder.OpenElement(0, "a");
         builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick.InvokeAsync()));
         // The fixed classes come first, so class="big" renders as "cursor-pointer
         // text-decoration-underline big".
         builder.AddAttribute(2, "class", "cursor-pointer text-decoration-underline " + GetCssClass());
         builder.AddAttribute(4, "style", GetStyle());
         builder.AddContent(3, ChildContent);
         builder.CloseElement();
      }
   }
}
