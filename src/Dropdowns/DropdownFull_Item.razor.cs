/*
 * A Blazor component rendering one option with an integer value, meant for a select. It reports
 * Value through EventCallback when the option is clicked. Of the extra attributes a caller passes,
 * only class and style are copied onto the element.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.ComponentModel.DataAnnotations;

namespace velmeTia.Dropdowns;

public class DropdownFull_Item : ComponentBase
{
    [Parameter] public int Value { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public bool isSelected { get; set; }
    [Parameter] public EventCallback<int> EventCallback { get; set; }
    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object> Attributes { get; set; }

    /// <summary>
    /// Returns the captured class as text, or an empty string when it is missing, null or empty.
    /// GetStyle does the same for style.
    /// </summary>
    protected string GetCssClass()
    {
        if (Attributes != null && Attributes.TryGetValue("class", out object val) && !String.IsNullOrEmpty(Convert.ToString(val)))        
            return $"{val}";
        return "";        
    }
    protected string GetStyle()
    {
        if (Attributes != null && Attributes.TryGetValue("style", out object val) && !String.IsNullOrEmpty(Convert.ToString(val)))        
            return $"{val}";
        return "";
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "option");
        builder.AddAttribute(1, "value", Value);
        // A false value leaves the selected attribute out, so only the chosen item carries it.
        builder.AddAttribute(2, "selected", isSelected);
        builder.AddAttribute(3, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => EventCallback.InvokeAsync(Value)));
        builder.AddAttribute(4, "class", GetCssClass());
        builder.AddAttribute(5, "style", GetStyle());
        builder.AddContent(6, ChildContent);
        builder.CloseElement();
    }
}
