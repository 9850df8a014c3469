/*
 * Renders a Bootstrap badge in one of two forms. It is a span that raises Callback_Onclick when
 * Link is empty, or an anchor pointing to Link when it is not. Both forms build the same class
 * list from CustomClass, Radius, Color and TextColor.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using static AmiLite.HtmlOptions;

namespace velmeTia
{
   public class Badge : ComponentBase
   {
      [Parameter]
      public WebColor Color { get; set; } = WebColor.Light;
      [Parameter]
      public WebColor TextColor { get; set; }
      [Parameter]
      public bool Radius { get; set; }
      [Parameter]
      public string Link { get; set; } = "";
      [Parameter]
      public RenderFragment? ChildContent { get; set; }
      [Parameter]
      public EventCallback Callback_Onclick { get; set; }
      [Parameter]
      public string? CustomClass { get; set; }

      protected override void BuildRenderTree(RenderTreeBuilder builder)
      {
         // A null or empty Link selects the clickable span form.
         if (string.IsNullOrEmpty(Link))
         {
            builder.OpenElement(0, "span");
            // cursor-pointer is added only when a handler is bound, so a badge with no callback
            // does not look clickable.
            builder.AddAttribute(1, "class", $"badge {CustomClass} {(Radius ? "rounded-pill" : "")} {BootstrapColor("bg", Color)} {BootstrapColor("text", TextColor)} {(Callback_Onclick.HasDelegate ? "cursor-pointer" : "")}");
            // The handler is always attached; invoking an EventCallback with no delegate completes
            // without doing anything.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Callback_Onclick.InvokeAsync()));
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
         }
         else
         {
            // The anchor form has no onclick, so Callback_Onclick is never raised for a badge that
            // has a Link.
            builder.OpenElement(4, "a");
            builder.AddAttribute(5, "href", Link);
            builder.AddAttribute(6, "class", $"badge {CustomClass} {(Radius ? "rounded-pill" : "")} {BootstrapColor("bg", Color)} {BootstrapColor("text", TextColor)}");
            builder.AddContent(7, ChildContent);
            builder.CloseElement();
         }
      }
   }
}
