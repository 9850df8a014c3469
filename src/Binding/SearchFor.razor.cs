/*
 * Renders a search box by composing TextBoxFor, with a menu of suggestion buttons under it. Input,
 * focus and focus loss from the inner box come back through Textbox_Oniput, Textbox_Onfocus and
 * Textbox_Onfocusout, and its value is bound two-way to CurrentValue. The menu appears only while
 * List_Dropdown has items and Dropdown_Is_Open is set. Clicking a suggestion hands its text to
 * Dropdown_Item_Onclick.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq;
using System.Linq.Expressions;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{
	public class SearchFor : SearchBase
    {
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "btn-group search-group w-100");
			builder.AddAttribute(2, "style", $"margin-top:0.{Margin_top}rem ;margin-bottom:0.{Margin_bottom}rem");

			builder.OpenComponent<TextBoxFor>(3);
			builder.AddAttribute(4, "Label", Label);
			builder.AddAttribute(5, "InputType", WebInputType.Search);
			builder.AddAttribute(6, "Callback_Oniput", EventCallback.Factory.Create<string>(this, Textbox_Oniput));
			builder.AddAttribute(7, "Callback_Focusout", EventCallback.Factory.Create(this, Textbox_Onfocusout));
			builder.AddAttribute(8, "Callback_Focus", EventCallback.Factory.Create(this, Textbox_Onfocus));
			builder.AddAttribute(9, "Margin_top", Margin_top);
			builder.AddAttribute(10, "Margin_bottom", Margin_bottom);
			// Value, ValueChanged and ValueExpression form the same triple that @bind-Value
			// generates, keeping the inner box and CurrentValue in step.
			builder.AddAttribute(11, "Value", CurrentValue);
			builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => CurrentValue = value));
			builder.AddAttribute(13, "ValueExpression", (Expression<Func<string>>)(() => CurrentValue));
			builder.AddAttribute(14, "ChildContent", (RenderFragment)(content => content.AddContent(15, ChildContent)));
			builder.CloseComponent();

			// A null list yields null from ?.Any(), which fails the == true test, so null and
			// empty lists both hide the menu.
			if (List_Dropdown?.Any() == true && Dropdown_Is_Open)
			{
				builder.OpenElement(16, "span");
				builder.AddAttribute(17, "class", "dropdown-menu ");
				builder.AddAttribute(18, "style", "display:block; top:2.5rem;");

				foreach (string item in List_Dropdown)
				{
					builder.OpenElement(19, "button");
					builder.AddAttribute(20, "class", "dropdown-item");
					// type="button" keeps a click from submitting an enclosing form.
					builder.AddAttribute(21, "type", "button");
					// Each lambda captures its own item, and the handler gets the original text
					// even though the button shows it upper-cased: "paris" displays as PARIS but
					// passes "paris".
					builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Dropdown_Item_Onclick(item)));
					builder.AddAttribute(23, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, () => Dropdown_Item_Mouseover()));
					builder.AddAttribute(24, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, () => Dropdown_Item_Mouseout()));
					builder.AddContent(25, item.ToUpper());
					builder.CloseElement();
				}

				builder.CloseElement();
			}

			builder.CloseElement();
		}
    }
}
