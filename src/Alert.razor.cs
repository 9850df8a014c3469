/*
 * Renders a Bootstrap alert div whose colour class comes from BootstrapColor applied to BGColor.
 * The caller's class and style attributes are added to it, and an optional close button comes
 * before the child content.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia
{
   public class Alert : ComponentBase
   {
      [Parameter(CaptureUnmatchedValues = true)]
      public Dictionary<string, object> Attributes { get; set; } = new Dictionary<string, object>();

      [Parameter]
      public bool Dismissible { get; set; }
      [Parameter]
      public WebColor BGColor { get; set; }
      [Parameter]
      public RenderFragment? ChildContent { get; set; }

      protected string GetCssClass()
      {
         if (Attributes != null)
         {
            if (Attributes.TryGetValue("class", out object? value))
            {
               var attributeValue = Convert.ToString(value);
               // Returns an empty string when the key is missing or its value converts to null or
               // empty.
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
         builder.OpenElement(0, "div");
         // When Dismissible is false, a single space stands in for the dismiss class, so the class
         // list only gains whitespace. When it is true, the list reads "alert <colour>
         // alert-dismissible fade show" followed by any caller classes.
         builder.AddAttribute(1, "class", $"alert {BootstrapColor("alert", BGColor)} {(Dismissible ? "alert-dismissible" : " ")} fade show {GetCssClass()}");
         builder.AddAttribute(2, "role", "alert");
         builder.AddAttribute(3, "style", GetStyle());
         if (Dismissible)
         {
            // The button is static markup carrying data-bs-dismiss, so Bootstrap's own script
            // closes the alert, not this component.
            builder.AddMarkupContent(4, "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button>");
         }
         builder.AddContent(5, ChildContent);
         builder.CloseElement();
      }
   }
}
