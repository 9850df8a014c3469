/*
 * Renders a toggle switch for a NonOui value: a hidden checkbox, a label tied to it by Id, and a
 * lever span styled from the current value. Clicking the label toggles the hidden box, and its
 * change event passes the new checked flag to Switch_Onchange.
 */
using AmiCommun;
using AmiLite.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{
	public class SwitchEnumFor : SwitchEnumForBase
    {
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "switch " + CustomClass);

			builder.OpenElement(2, "input");
			builder.AddAttribute(3, "class", "d-none");
			builder.AddAttribute(4, "type", "checkbox");
			builder.AddAttribute(5, "disabled", Disabled);
			builder.AddAttribute(6, "id", Id);
			// For a checkbox the change event carries a bool in Value, which the cast unpacks.
			builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => Switch_Onchange((bool)e.Value)));
			// Checked state comes from the current value, so a value set later moves the box too.
			builder.AddAttribute(8, "checked", CurrentValue == NonOui.Oui);
			builder.CloseElement();

			builder.AddMarkupContent(9, "\r\n   ");

			builder.OpenElement(10, "label");
			builder.AddAttribute(11, "for", Id);
			builder.AddAttribute(12, "class", "cursor-pointer");
			builder.AddContent(13, ChildContent);
			builder.AddMarkupContent(14, "\r\n      ");

			builder.OpenElement(15, "span");
			builder.AddAttribute(16, "class", "btn-group w-100");

			builder.OpenElement(17, "span");
			// The lever gets the BGColor background class only for NonOui.Oui; any other value
			// leaves just the lever class.
			builder.AddAttribute(18, "class", "lever " + (CurrentValue == NonOui.Oui ? BootstrapColor("bg", BGColor) : ""));
			builder.CloseElement();

			builder.AddMarkupContent(19, "\r\n         <span class=\"lever-ball\"></span>");
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseElement();
		}
    }
}
