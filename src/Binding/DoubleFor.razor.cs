/*
 * Renders a number field for a double value inside a full-width group, followed by a clickable
 * label and an icon span. The typed value reaches the component in two ways. Each input event
 * forwards the raw text through Callback_Oniput, and the change event parses the committed text
 * into CurrentValue. Focus, key press and focus loss go to OnFocus, OnKeyPress and OnFocusout, and
 * clicking the label also calls OnFocus.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{
	public class DoubleFor : NumberForBase
	{
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "btn-group w-100");
			// Each margin value is written right after "0.", so a Margin_top of 5 gives 0.5rem and
			// 25 gives 0.25rem.
			builder.AddAttribute(2, "style", $"margin-top:0.{Margin_top}rem ;margin-bottom:0.{Margin_bottom}rem");

			builder.OpenElement(3, "input");
			builder.AddAttribute(4, "readonly", ReadOnly);
			builder.AddAttribute(5, "class", "form-control " + BootstrapSize("form-control", Size));
			builder.AddAttribute(6, "type", "number");
			builder.AddAttribute(7, "id", Id);
			// Bounds and step are formatted with the invariant culture so the browser gets a dot
			// decimal: a Step of 0.5 becomes "0.5", not "0,5" under a comma culture.
			builder.AddAttribute(8, "max", BindConverter.FormatValue(Max, CultureInfo.InvariantCulture));
			builder.AddAttribute(9, "min", BindConverter.FormatValue(Min, CultureInfo.InvariantCulture));
			builder.AddAttribute(10, "step", BindConverter.FormatValue(Step, CultureInfo.InvariantCulture));
			builder.AddAttribute(11, "required", IsRequired);
			builder.AddAttribute(12, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Callback_Oniput.InvokeAsync(e.Value.ToString())));
			builder.AddAttribute(13, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, () => OnFocus()));
			builder.AddAttribute(14, "onkeypress", EventCallback.Factory.Create<KeyboardEventArgs>(this, () => OnKeyPress()));
			builder.AddAttribute(15, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, () => OnFocusout()));
			builder.AddAttribute(16, "value", BindConverter.FormatValue(CurrentValue, CultureInfo.InvariantCulture));
			// The binder parses with the same invariant culture used to format value, so "2.75"
			// reads back as 2.75 whatever the server culture.
			builder.AddAttribute(17, "onchange", EventCallback.Factory.CreateBinder(this, (double value) => CurrentValue = value, CurrentValue, CultureInfo.InvariantCulture));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();

			builder.AddMarkupContent(18, "\r\n   ");

			builder.OpenElement(19, "label");
			builder.AddAttribute(20, "class", "elem-form-group-label-up");
			builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnFocus()));
			builder.AddAttribute(22, "for", Id);
			builder.AddContent(23, Label);
			builder.CloseElement();

			builder.AddMarkupContent(24, "\r\n   ");

			builder.OpenElement(25, "span");
			builder.AddAttribute(26, "class", "elem-from-group-search-icon");
			builder.AddContent(27, Icon);
			builder.CloseElement();

			builder.CloseElement();
		}
	}
}
