/*
 * Renders a toggle switch bound to a bool CurrentValue: a hidden checkbox, a label tied to it by
 * Id, and a lever span. Clicking the label toggles the box, and the binder writes the new checked
 * state straight into CurrentValue, which also decides the lever colour.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{
	public class SwitchFor : SwitchForBase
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
			// The formatted bool stays a bool, so checked is left out of the markup when false.
			builder.AddAttribute(7, "checked", BindConverter.FormatValue(CurrentValue));
			builder.AddAttribute(8, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => CurrentValue = value, CurrentValue));
			// Telling the renderer that onchange updates checked keeps its copy of the attribute
			// matched to the browser's.
			builder.SetUpdatesAttributeName("checked");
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
			builder.AddAttribute(18, "class", "lever " + (CurrentValue ? BootstrapColor("bg", BGColor) : ""));
			builder.CloseElement();

			builder.AddMarkupContent(19, "\r\n         <span class=\"lever-ball\"></span>");
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseElement();
		}
    }
}
