/*
 * Renders a text input inside a full-width group, followed by a label and a span holding
 * ChildContent. The input's type comes from InputTypeStr applied to InputType, and its classes
 * combine the size and border colour helpers. Each input event forwards the raw text through
 * Callback_Oniput, and the change event stores the committed string in CurrentValue. Focus, key
 * press and focus loss call OnFocus, OnKeyPress and OnFocusout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{
	public class TextBoxFor : TextBoxForBase
    {
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "btn-group w-100 " + CssClass);
			// GetStyle output follows the bottom margin after a semicolon, as its own rules.
			builder.AddAttribute(2, "style", $"margin-top:0.{Margin_top}rem ;margin-bottom:0.{Margin_bottom}rem; {GetStyle()}");

			builder.OpenElement(3, "input");
			// readonly, required and disabled are bool attributes and are dropped from the markup
			// when false.
			builder.AddAttribute(4, "readonly", ReadOnly);
			builder.AddAttribute(5, "class", "form-control " + BootstrapSize("form-control", Size) + " " + BootstrapColor("border", BorderColor));
			builder.AddAttribute(6, "type", InputTypeStr(InputType));
			builder.AddAttribute(7, "id", Id);
			builder.AddAttribute(8, "required", IsRequired);
			builder.AddAttribute(9, "autocomplete", "off");
			builder.AddAttribute(10, "disabled", Disabled);
			builder.AddAttribute(11, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Callback_Oniput.InvokeAsync(e.Value.ToString())));
			builder.AddAttribute(12, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, () => OnFocus()));
			builder.AddAttribute(13, "onkeypress", EventCallback.Factory.Create<KeyboardEventArgs>(this, () => OnKeyPress()));
			builder.AddAttribute(14, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, () => OnFocusout()));
			builder.AddAttribute(15, "value", BindConverter.FormatValue(CurrentValue));
			builder.AddAttribute(16, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => CurrentValue = value, CurrentValue));
			// Declaring value as updated by onchange lets the renderer keep its copy of the
			// attribute matched to what the browser holds.
			builder.SetUpdatesAttributeName("value");
			// Once the input is rendered, its ElementReference is stored in InputElement.
			builder.AddElementReferenceCapture(27, element => InputElement = element);
			builder.CloseElement();

			builder.AddMarkupContent(17, "\r\n   ");

			builder.OpenElement(18, "label");
			// The label uses the down class while Textbox_Is_Empty is true and the up class
			// otherwise.
			builder.AddAttribute(19, "class", Textbox_Is_Empty ? "elem-form-group-label-down" : "elem-form-group-label-up");
			builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnFocus()));
			builder.AddAttribute(21, "for", Id);
			builder.AddContent(22, Label);
			builder.CloseElement();

			builder.AddMarkupContent(23, "\r\n   ");

			builder.OpenElement(24, "span");
			builder.AddAttribute(25, "class", "elem-from-group-search-icon");
			builder.AddContent(26, ChildContent);
			builder.CloseElement();

			builder.CloseElement();
		}
    }
}
