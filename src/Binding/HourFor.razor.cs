/*
 * Renders a time input with a label, bound to the nullable DateTime held in _NullableValue. The
 * value is formatted and parsed with the "HH:mm:ss" pattern under the invariant culture, so 2:05
 * PM shows as 14:05:00. The change handler writes the field directly rather than going through
 * CurrentValue.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Globalization;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{
	public class HourFor : HourForBase
	{
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "btn-group w-100");
			builder.AddAttribute(2, "style", $"margin-top:0.{Margin_top}rem ;margin-bottom:0.{Margin_bottom}rem");

			builder.OpenElement(3, "input");
			builder.AddAttribute(4, "class", "form-control " + BootstrapSize("form-control", Size));
			builder.AddAttribute(5, "id", Id);
			builder.AddAttribute(6, "type", "time");
			builder.AddAttribute(7, "autocomplete", "off");
			// When _NullableValue is null the formatted value is null, so the value attribute is
			// left out and the input renders empty.
			builder.AddAttribute(8, "value", BindConverter.FormatValue(_NullableValue, "HH:mm:ss", CultureInfo.InvariantCulture));
			builder.AddAttribute(9, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime? value) => _NullableValue = value, _NullableValue, "HH:mm:ss", CultureInfo.InvariantCulture));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();

			builder.AddMarkupContent(10, "\r\n   ");

			builder.OpenElement(11, "label");
			builder.AddAttribute(12, "class", "elem-form-group-label-up");
			builder.AddAttribute(13, "for", Id);
			builder.AddContent(14, Label);
			builder.CloseElement();

			builder.CloseElement();
		}
	}
}
