/*
 * Renders one of four element forms chosen by Type: an always-disabled button, a clickable button
 * that raises EventCallback, an anchor styled as a button, or a submit button. Every form gets the
 * class list from Buttonclass, which combines "btn", CustomClass, the captured class attribute,
 * the colour and the size. Of the captured attributes, only "class" is read.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Text;
using static AmiLite.HtmlOptions;


namespace velmeTia
{
   public class Button : ComponentBase
   {
      /// <summary>
      /// Selects which branch of BuildRenderTree renders; values outside these four render nothing.
      /// </summary>
      public enum Button_Type
      {
         Disabled,
         Button,
         Link,
         Submit
      }

      [Parameter(CaptureUnmatchedValues = true)]
      public IReadOnlyDictionary<string, object>? Attributes { get; set; }
      [Parameter]
      public string? Id { get; set; }
      [Parameter]
      public string? Title { get; set; }
      [Parameter]
      public WebColor BGColor { get; set; } = WebColor.Secondary;
      [Parameter]
      public bool Outline { get; set; }
      [Parameter]
      public bool Disabled { get; set; }
      [Parameter]
      public Button_Type Type { get; set; } = Button_Type.Button;
      [Parameter]
      public WebSize Size { get; set; } = WebSize.Md;
      [Parameter]
      public bool TargetOutside { get; set; }
      [Parameter]
      public string? Link { get; set; }
      [Parameter]
      public RenderFragment ChildContent { get; set; } = default!;
      [Parameter]
      public EventCallback EventCallback { get; set; }
      [Parameter]
      public string? CustomClass { get; set; }
      [Parameter]
      public string? CustomStyle { get; set; }

      protected string GetCssClass()
      {
         if (Attributes != null)
         {
            if (Attributes.TryGetValue("class", out object? value))
            {
               var attributeValue = Convert.ToString(value);
               // Unlike the other lookups, this returns the value with a leading space, because
               // Buttonclass appends it directly after CustomClass.
               if (!string.IsNullOrEmpty(attributeValue)) return $" {value}";
            }
         }
         return "";
      }

      /// <summary>
      /// Builds the classes in a fixed order. CustomClass "x", a captured class "y" and Outline
      /// false give "btn x y text-white &lt;colour&gt; &lt;size&gt;", where the colour and size
      /// parts come from BootstrapColor and BootstrapSize.
      /// </summary>
      private string Buttonclass()
      {
         var builder = new StringBuilder("btn");
         // A null CustomClass appends only the separating space.
         builder.Append(" " + CustomClass);
         builder.Append(GetCssClass());
         

         if (Outline)
         {
            // Outline buttons use the outline colour prefix and keep their default text colour.
            builder.Append(" " + BootstrapColor("btn-outline", BGColor));
         }
         else
         {
            // Solid buttons force white text on top of the filled colour class.
            builder.Append(" text-white " + BootstrapColor("btn", BGColor));
         }

         builder.Append(" " + BootstrapSize("btn", Size));

         return builder.ToString();
      }

      protected override void BuildRenderTree(RenderTreeBuilder builder)
      {
         switch (Type)
         {
            // This form ignores the Disabled parameter and always renders disabled, with no click
            // handler.
            case Button_Type.Disabled:
               builder.OpenElement(0, "button");
               builder.AddAttribute(1, "id", Id);
               builder.AddAttribute(2, "type", "button");
               builder.AddAttribute(3, "class", Buttonclass());
               // AddAttribute with only a name renders a bare boolean attribute.
               builder.AddAttribute(4, "disabled");
               builder.AddAttribute(5, "style", CustomStyle);
               builder.AddAttribute(6, "title", Title);
               builder.AddContent(7, ChildContent);
               builder.CloseElement();
               break;
            case Button_Type.Button:
               builder.OpenElement(8, "button");
               builder.AddAttribute(9, "id", Id);
               builder.AddAttribute(10, "type", "button");
               builder.AddAttribute(11, "class", Buttonclass());
               // A bool value makes Blazor render the attribute when true and omit it when false.
               builder.AddAttribute(12, "disabled", Disabled);
               builder.AddAttribute(13, "style", CustomStyle);
               // Wraps the parameterless EventCallback as a MouseEventArgs callback so it can be
               // bound to onclick.
               builder.AddAttribute(14, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, EventCallback));
               builder.AddAttribute(15, "title", Title);
               builder.AddContent(16, ChildContent);
               builder.CloseElement();
               break;
            case Button_Type.Link:
               builder.OpenElement(17, "a");
               builder.AddAttribute(18, "id", Id);
               builder.AddAttribute(19, "class", Buttonclass());
               builder.AddAttribute(20, "href", Link);
               builder.AddAttribute(21, "role", "button");
               builder.AddAttribute(22, "disabled", Disabled);
               builder.AddAttribute(23, "style", CustomStyle);
               // TargetOutside opens Link in a new browsing context; otherwise it opens in the
               // same one.
               builder.AddAttribute(24, "target", TargetOutside ? "_blank" : "_self");
               builder.AddAttribute(25, "title", Title);
               builder.AddContent(26, ChildContent);
               builder.CloseElement();
               break;
            case Button_Type.Submit:
               builder.OpenElement(27, "button");
               builder.AddAttribute(28, "id", Id);
               builder.AddAttribute(29, "class", Buttonclass());
               // The submit form has no onclick, so it acts only through its enclosing form.
               builder.AddAttribute(30, "type", "submit");
               builder.AddAttribute(31, "disabled", Disabled);
               builder.AddAttribute(32, "style", CustomStyle);
               builder.AddAttribute(33, "title", Title);
               builder.AddContent(34, ChildContent);
               builder.CloseElement();
               break;

            // Any Type outside the four cases renders no markup at all.
            default:
               break;
         }
      }
   }
}
