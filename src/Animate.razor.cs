/*
 * Wraps child content in two divs. The outer div carries the caller's class and style and shrinks
 * to fit its content. The inner div carries "animated", an animation class name that
 * OnParametersSet picks from Animation, an optional infinite-loop class, and a duration style
 * built by AnimationDuration.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia
{
   public class Animate : ComponentBase
   {
      [Parameter(CaptureUnmatchedValues = true)]
      public Dictionary<string, object> Attributes { get; set; } = new Dictionary<string, object>();
      [Parameter]
      public WebAnimation Animation { get; set; }
      [Parameter]
      public int Duration { get; set; }
      [Parameter]
      public bool Loop { get; set; }
      [Parameter]
      public RenderFragment? ChildContent { get; set; }

      /// <summary>
      /// Set on each parameter update in OnParametersSet and read in BuildRenderTree to form the
      /// inner div's class.
      /// </summary>
      private string Name;

      protected override void OnParametersSet()
      {
         base.OnParametersSet();
         // Each listed WebAnimation value maps to one CSS class name; any value not listed falls
         // through to the default.
         switch (Animation)
         {
            case WebAnimation.Slide_left:
               Name = "slide-left";
               break;
            case WebAnimation.Slide_right:
               Name = "slide-right";
               break;
            case WebAnimation.Slide_top:
               Name = "slide-top";
               break;
            case WebAnimation.Slide_bottom:
               Name = "slide-bottom";
               break;
            case WebAnimation.Bounce:
               Name = "bounce";
               break;
            case WebAnimation.Shake:
               Name = "shake";
               break;

            case WebAnimation.Rotate_in:
               Name = "rotate-in";
               break;

            // Any unmatched value, including one added to the enum later, renders as "scale-left".
            default:
               Name = "scale-left";
               break;

         }
      }
      protected string GetCssClass()
      {
         if (Attributes != null)
         {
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
         builder.OpenElement(5, "div");
         builder.AddAttribute(6, "class", $"m-0 p-0 {GetCssClass()}");
         // width:fit-content is written before the caller's style, so a width set by the caller
         // comes later in the declaration and overrides it.
         builder.AddAttribute(7, "style", $"width:fit-content;{GetStyle()}");
         builder.OpenElement(8, "div");
         // With Loop false the list just ends in a space, and the animation plays once.
         builder.AddAttribute(9, "class", $"animated {Name} {(Loop ? "animation-infinite" : "")}");
         // Each Animate carries its own duration, so several on a page don't share one.
         builder.AddAttribute(2, "style", $"animation-duration:{AnimationDuration(Duration.ToString())}");
         // The child content goes inside the inner animated div, so it is the part that moves; the
         // outer div only sizes and positions it.
         builder.AddContent(10, ChildContent);
         builder.CloseElement();
         builder.CloseElement();
      }
   }
}
