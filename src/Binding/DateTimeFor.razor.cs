/*
 * A date input bound through the nullable date view, so an empty field maps to no value and a
 * chosen day maps to a DateTime. The component renders by hand a div that holds the input, a label
 * that always stays raised, and a span that shows ChildContent as an icon. The value is written
 * and read back as yyyy-MM-dd text in the invariant culture, so the same text is used in both
 * directions.
 */
using System.Globalization;
using AmiLite;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

#pragma warning disable 8618

namespace velmeTia.Binding;

public class DateTimeFor : DateTimeForBase
{
   protected override void BuildRenderTree(RenderTreeBuilder builder)
   {
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "btn-group w-100");
      // As in the text area, the margin digits follow "0.", so 3 gives 0.3rem.
      builder.AddAttribute(2, "style", $"margin-top:0.{Margin_top}rem ;margin-bottom:0.{Margin_bottom}rem");
      // With the disabled attribute the input takes eight sequence numbers (3–10) and without it
      // seven (11–17), so the label can start at 18 in both cases.
      if (Disabled)
      {
         BuildDateInput(builder, 3, true);
      }
      else
      {
         BuildDateInput(builder, 11, false);
      }
      builder.OpenElement(18, "label");
      // Unlike the text area, the label here never lowers.
      builder.AddAttribute(19, "class", "elem-form-group-label-up");
      builder.AddAttribute(20, "for", Id);
      builder.AddContent(21, Label);
      builder.CloseElement();
      builder.AddMarkupContent(22, "\r\n   ");
      builder.OpenElement(23, "span");
      builder.AddAttribute(24, "class", "elem-from-group-search-icon");
      builder.AddContent(25, ChildContent);
      builder.CloseElement();
      builder.CloseElement();
   }

   private void BuildDateInput(RenderTreeBuilder builder, int sequence, bool disabled)
   {
      builder.OpenElement(sequence++, "input");
      builder.AddAttribute(sequence++, "class", "form-control " + HtmlOptions.BootstrapSize("form-control", Size));
      builder.AddAttribute(sequence++, "id", Id);
      builder.AddAttribute(sequence++, "type", "date");
      builder.AddAttribute(sequence++, "autocomplete", "off");
      if (disabled)
      {
         builder.AddAttribute(sequence++, "disabled");
      }
      // Written in the yyyy-MM-dd form that HTML date inputs use, whatever the current culture is;
      // a null value renders as an empty field.
      builder.AddAttribute(sequence++, "value", BindConverter.FormatValue(_NullableValue, "yyyy-MM-dd", CultureInfo.InvariantCulture));
      builder.AddAttribute(sequence++, "onchange",
         EventCallback.Factory.CreateBinder(this, value => _NullableValue = value, _NullableValue, "yyyy-MM-dd", CultureInfo.InvariantCulture));
      builder.SetUpdatesAttributeName("value");
      builder.CloseElement();
   }
}
