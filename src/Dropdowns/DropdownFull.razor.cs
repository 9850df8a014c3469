/*
 * A Blazor component rendering a labelled select. Its first option is a "(choix)" placeholder that
 * is selected and disabled, followed by whatever options the parent passes in ChildContent. Change
 * events go straight to the parent's OnChange, and Id links the label to the select.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace velmeTia.Dropdowns;

public class DropdownFull : ComponentBase
{
    [Parameter, Required] public string Id { get; set; }
    [Parameter] public string Label { get; set; }
    [Parameter] public AmiLite.HtmlOptions.WebSize Size { get; set; } = AmiLite.HtmlOptions.WebSize.sm;
    [Parameter] public bool Multiple { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public EventCallback<ChangeEventArgs> OnChange { get; set; }

    [Parameter]
    public int Margin_top { get; set; } = 3;

    [Parameter]
    public int Margin_bottom { get; set; } = 3;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "btn-group w-100 dropdownfull");
        // The margins are written as "0." followed by the number, so 3 gives 0.3rem and 25 gives
        // 0.25rem.
        builder.AddAttribute(2, "style", "margin-top:" + $"0.{Margin_top}rem" + ";margin-bottom:" + $"0.{Margin_bottom}rem");

        builder.OpenElement(3, "label");
        builder.AddAttribute(4, "class", "elem-form-group-label-up");
        builder.AddAttribute(5, "for", Id);
        builder.AddContent(6, Label);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n   ");

        builder.OpenElement(8, "select");
        // The size class comes from BootstrapSize for Size, appended to form-control.
        builder.AddAttribute(9, "class", "form-control " + AmiLite.HtmlOptions.BootstrapSize("form-control", Size));
        builder.AddAttribute(10, "id", Id);
        builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        // Blazor leaves out a boolean attribute whose value is false, so multiple and disabled
        // appear only when set.
        builder.AddAttribute(12, "multiple", Multiple);
        builder.AddAttribute(13, "disabled", Disabled);

        builder.OpenElement(14, "option");
        builder.AddAttribute(15, "value", "Select");
        // Added with no value, so selected is present. With disabled also set, the placeholder
        // shows at first but cannot be chosen again.
        builder.AddAttribute(16, "selected");
        builder.AddAttribute(17, "disabled", "disabled");
        builder.AddContent(18, "(choix)");
        builder.CloseElement();
        builder.AddMarkupContent(19, "\r\n      ");

        builder.AddContent(20, ChildContent);
        builder.CloseElement();

        builder.AddMarkupContent(21, "\r\n   <i class=\"fas fa-sort-down dropdownfull_icon\"></i>");
        builder.CloseElement();
    }

}
