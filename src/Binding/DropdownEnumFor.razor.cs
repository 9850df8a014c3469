/*
 * Renders a select list built from the members of the enum TValue, with a label above it, a fixed
 * sort-down icon after it and ChildContent in a trailing span. Each option shows the result of
 * GetDescription for its member. The change event hands the chosen option's value to
 * CurrentValueAsString.
 */
using AmiCommun;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{
	public class DropdownEnumFor<TValue> : DropdownEnumForBase<TValue>
		where TValue : struct, Enum
	{
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "btn-group w-100");
			builder.AddAttribute(2, "style", $"margin-top:0.{Margin_top}rem ;margin-bottom:0.{Margin_bottom}rem");

			builder.OpenElement(3, "label");
			builder.AddAttribute(4, "class", "elem-form-group-label-up");
			builder.AddAttribute(5, "for", Id);
			builder.AddContent(6, Text);
			builder.CloseElement();

			builder.AddMarkupContent(7, "\r\n   ");

			builder.OpenElement(8, "select");
			builder.AddAttribute(9, "disabled", Disabled);
			builder.AddAttribute(10, "class", "form-control " + BootstrapSize("form-control", Size));
			builder.AddAttribute(11, "id", Id);
			builder.AddAttribute(12, "onchange", EventCallback.Factory.CreateBinder<string>(this, value => CurrentValueAsString = value, CurrentValueAsString));

			// A CurrentValue that names no member, such as 7, prints as "7" and matches no option,
			// so none is marked selected.
			foreach (Enum item in Enum.GetValues(typeof(TValue)).Cast<Enum>().Distinct())
			{
				builder.OpenElement(13, "option");
				// Only a member named exactly "None" can be disabled, and only while
				// FirstChoiceDisabled is set; every other option stays selectable.
				builder.AddAttribute(14, "disabled", FirstChoiceDisabled && item.ToString() == "None");
				builder.AddAttribute(15, "value", item);
				// Selection is matched by name; members sharing one number are listed once.
				builder.AddAttribute(16, "selected", CurrentValue.ToString() == item.ToString());
				builder.AddContent(17, item.GetDescription());
				builder.CloseElement();
			}

			builder.CloseElement();

			builder.AddMarkupContent(18, "\r\n   <i class=\"fas fa-sort-down dropdownfull_icon\"></i>\r\n   ");

			builder.OpenElement(19, "span");
			builder.AddAttribute(20, "class", "elem-from-group-search-icon");
			builder.AddContent(21, ChildContent);
			builder.CloseElement();

			builder.CloseElement();
		}
	}
}
