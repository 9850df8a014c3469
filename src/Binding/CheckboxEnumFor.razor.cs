/*
 * A checkbox bound to a NonOui value, in which checked stands for Oui and unchecked for Non.
 * CheckboxEnumForBase works out the checked state on each parameter update and, on a change,
 * writes the bound value and then notifies two parent callbacks in turn. CheckboxEnumFor renders
 * the input with a label that points at it and shows ChildContent.
 */
using AmiLite.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

#pragma warning disable 8618

namespace velmeTia.Binding
{
    public partial class CheckboxEnumForBase : InputBase<NonOui>
    {
        [Parameter,EditorRequired] public string Id { get; set; }
        
        [Parameter] public EventCallback<bool> CheckboxSigne { get; set; }
        [Parameter] public EventCallback Onchange { get; set; }
        
        /// <summary>
        /// When true the box renders checked whatever the bound value is.
        /// </summary>
        [Parameter] public bool CheckState { get; set; }
        
        [Parameter] public bool Disabled { get; set; } = false;
        
        [Parameter] public RenderFragment? ChildContent { get; set; }
        
        /// <summary>
        /// Set only in OnParametersSet; a change by the user does not update it directly, so it is
        /// refreshed after the parent re-renders.
        /// </summary>
        protected bool IsChecked;
        
        protected override void OnParametersSet()
        {
            // Resynchronizes the box from CheckState and the bound value on every parameter update.
            IsChecked = CheckState || CurrentValue == NonOui.Oui;
        }
        
        protected async Task Checkbox_Onchange(bool value)
        {
            // A checked box stores Oui and an unchecked one stores Non, before either callback
            // runs, so the parent already sees the new value.
            CurrentValue = value ? NonOui.Oui : NonOui.Non;
            // The inverse of the new state is passed, so checking the box sends false and
            // unchecking it sends true.
            await CheckboxSigne.InvokeAsync(!value);
            await Onchange.InvokeAsync();
        }
        
        
    }

    public class CheckboxEnumFor : CheckboxEnumForBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "position-relative checkbox-enum");
            builder.OpenElement(2, "input");
            builder.AddAttribute(3, "class", "form-check-input");
            builder.AddAttribute(4, "type", "checkbox");
            builder.AddAttribute(5, "id", Id);
            builder.AddAttribute(6, "onchange",
                EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => Checkbox_Onchange((bool)e.Value!)));
            // A false boolean is not written as an attribute, so the box is left unchecked and
            // enabled.
            builder.AddAttribute(7, "checked", IsChecked);
            builder.AddAttribute(8, "disabled", Disabled);
            builder.CloseElement();
            builder.AddMarkupContent(9, "\r\n   ");
            builder.OpenElement(10, "label");
            builder.AddAttribute(11, "class", "form-check-label cursor-pointer");
            // Pointing the label at the input's id makes a click on ChildContent toggle the box.
            builder.AddAttribute(12, "for", Id);
            builder.AddContent(13, ChildContent);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
