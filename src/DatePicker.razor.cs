/*
 * Renders a date input with a label inside a button-group div. The input shows Value as
 * yyyy-MM-dd. When the input changes, the new text is parsed back into Value and OnChange is
 * raised with the same text stripped of hyphens. The element id comes from a captured "id"
 * attribute if present, otherwise from the Id parameter. Value is a parameter that this component
 * also writes, so a parent re-render that passes Value again replaces the locally set date.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static AmiLite.HtmlOptions;


namespace velmeTia
{
   public class DatePicker : ComponentBase
   {
      [Parameter(CaptureUnmatchedValues = true)]
      public IReadOnlyDictionary<string, object>? Attributes { get; set; }
      [Parameter]
      public WebSize Size { get; set; } = WebSize.Md;

      [Parameter]
      public string? Id { get; set; }

      [Parameter]
      public string? Label { get; set; }

      [Parameter]
      public DateTime Value { get; set; }

      [Parameter]
      public bool Disabled { get; set; }

      [Parameter]
      public int Margin_top { get; set; } = 3;

      [Parameter]
      public int Margin_bottom { get; set; } = 3;

      [Parameter]
      public EventCallback<string> OnChange { get; set; }


      /// <summary>
      /// A non-empty captured "id" takes priority over Id; when neither is given, Id is returned
      /// and may be null.
      /// </summary>
      protected string GetId()
      {
         if (Attributes != null)
         {
            if (Attributes.TryGetValue("id", out object? value))
            {
               var attributeValue = Convert.ToString(value);
               if (!string.IsNullOrEmpty(attributeValue)) return $"{value}";
            }
         }

         return Id!;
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

      private async Task OnChangeEvent(ChangeEventArgs args)
      {
         // A cleared input sends an empty string, and in that case Value is left unchanged.
         if (args.Value!.ToString() != "")
         {
            // Convert.ToDateTime parses the input's yyyy-MM-dd text with the current culture's
            // rules.
            Value = Convert.ToDateTime(args.Value);
         }
         // A yyyy-MM-dd value reaches OnChange as yyyyMMdd, and a cleared input reaches it as an
         // empty string.
         await OnChange.InvokeAsync(args.Value!.ToString()!.Replace("-", string.Empty));
      }

      protected override void BuildRenderTree(RenderTreeBuilder builder)
      {
         // DateTime.MinValue is treated as "no date", and a placeholder string is written instead
         // of a formatted date.
         var inputValue = Value == DateTime.MinValue ? "jj/mm/aaaa" : Value.ToString("yyyy-MM-dd");
         var inputClass = "form-control " + BootstrapSize("form-control", Size);

         builder.OpenElement(0, "div");
         builder.AddAttribute(1, "class", $"btn-group w-100 {GetCssClass()}");
         // Each margin number is placed after "0.", so 3 yields 0.3rem and 25 yields 0.25rem.
         builder.AddAttribute(2, "style", $"margin-top:0.{Margin_top}rem ;margin-bottom:0.{Margin_bottom}rem; {GetStyle()}");
         // The two branches differ only in the bare disabled attribute.
         if (Disabled)
         {
            builder.OpenElement(3, "input");
            builder.AddAttribute(4, "value", inputValue);
            builder.AddAttribute(5, "class", inputClass);
            builder.AddAttribute(6, "id", GetId());
            builder.AddAttribute(7, "type", "date");
            builder.AddAttribute(8, "autocomplete", "off");
            builder.AddAttribute(9, "disabled");
            builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeEvent));
            builder.CloseElement();
         }
         else
         {
            builder.OpenElement(11, "input");
            builder.AddAttribute(12, "value", inputValue);
            builder.AddAttribute(13, "class", inputClass);
            builder.AddAttribute(14, "id", GetId());
            builder.AddAttribute(15, "type", "date");
            builder.AddAttribute(16, "autocomplete", "off");
            builder.AddAttribute(17, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeEvent));
            builder.CloseElement();
         }
         builder.OpenElement(18, "label");
         builder.AddAttribute(19, "class", "elem-form-group-label-up");
         // The label's for uses the same id as the input, which links the two in the browser.
         builder.AddAttribute(20, "for", GetId());
         builder.AddContent(21, Label);
         builder.CloseElement();
         builder.CloseElement();
      }
   }
}
