/*
 * Renders a number field bound to an int CurrentValue, with a label whose position follows
 * Textbox_Is_Empty and an icon span after it. Each input event sends the raw text out through
 * Callback_Oniput. The change event parses the committed text and stores it. Focus and focus loss
 * go to OnFocus and OnFocusout, and clicking the label also calls OnFocus.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{

	public class InputNumberFor : InputNumberForBase
    {
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "btn-group w-100");
			// CustomStyle comes after the margins in the style string, so its declarations can
			// override them.
			builder.AddAttribute(2, "style", $"margin-top:0.{Margin_top}rem ;margin-bottom:0.{Margin_bottom}rem;{CustomStyle}");

			builder.OpenElement(3, "input");
			// readonly, required and disabled take bool values and are left out of the markup when
			// false.
			builder.AddAttribute(4, "readonly", ReadOnly);
			builder.AddAttribute(5, "class", "form-control " + BootstrapSize("form-control", Size));
			builder.AddAttribute(6, "type", "number");
			builder.AddAttribute(7, "id", Id);
			builder.AddAttribute(8, "required", IsRequired);
			builder.AddAttribute(9, "autocomplete", "false");
			builder.AddAttribute(10, "disabled", Disabled);
			builder.AddAttribute(11, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Callback_Oniput.InvokeAsync(e.Value.ToString())));
			builder.AddAttribute(12, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, () => OnFocus()));
			builder.AddAttribute(13, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, () => OnFocusout()));
			builder.AddAttribute(14, "value", BindConverter.FormatValue(CurrentValue, CultureInfo.InvariantCulture));
			// Value and binder share the invariant culture, so a number formatted here parses back
			// unchanged.
			builder.AddAttribute(15, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => CurrentValue = value, CurrentValue, CultureInfo.InvariantCulture));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();

			builder.AddMarkupContent(16, "\r\n   ");

			builder.OpenElement(17, "label");
			// The label uses the down class while Textbox_Is_Empty is true and the up class
			// otherwise.
			builder.AddAttribute(18, "class", Textbox_Is_Empty ? "elem-form-group-label-down" : "elem-form-group-label-up");
			builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnFocus()));
			builder.AddAttribute(20, "for", Id);
			builder.AddContent(21, ChildContent);
			builder.CloseElement();

			builder.AddMarkupContent(22, "\r\n   ");

			builder.OpenElement(23, "span");
			builder.AddAttribute(24, "class", "elem-from-group-search-icon");
			builder.AddContent(25, Icon);
			builder.CloseElement();

			builder.CloseElement();
		}
    }

}
