/*
 * Renders a styled checkbox switch: a hidden input plus two labels that both toggle the state on
 * click, inside a flex wrapper. OnParametersSet copies Checked and Disabled into the
 * unmatched-attribute dictionary, and the render splats that dictionary onto the input. The id,
 * class and style attributes are resolved through helpers, so a caller's own values are merged
 * with or take the place of the component's. OnChange flips Checked locally and reports the new
 * value through EventCallback.
 */
using AmiLite;
using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace velmeTia.Switchs;

public class Switch : ComponentBase
{
    #region Parameter

    [Parameter]
    public bool Checked { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public WebColor Color { get; set; }

    [Parameter]
    public EventCallback<bool> EventCallback { get; set; }

    [Parameter]
    public string Id { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> Attributes { get; set; } = new Dictionary<string, object>();

    #endregion

    protected override void OnParametersSet()
    {
        // Runs on every parameter set, so the attributes follow Checked and Disabled. TryAdd keeps
        // any value the caller already passed.
        if (Checked) Attributes.TryAdd("checked", "checked"); else Attributes.Remove("checked");
        if (Disabled) Attributes.TryAdd("disabled", "disabled"); else Attributes.Remove("disabled");
    }

    /// <summary>
    /// A non-empty "id" in the captured attributes wins over the Id parameter; otherwise Id is
    /// used, even if it is null.
    /// </summary>
    protected string GetId() => Attributes is not null && Attributes.TryGetValue("id", out object? val) && !string.IsNullOrEmpty(Convert.ToString(val))
        ? $"{val}"
        : Id;


    /// <summary>
    /// Each label wires its click here, so one click on either label raises the callback once with
    /// the new value.
    /// </summary>
    public void OnChange()
    {
        if (Disabled) return;
        Checked = !Checked;
        // The callback's task isn't awaited, so OnChange returns before the parent's handler has
        // finished.
        EventCallback.InvokeAsync(Checked);
    }

    /// <summary>
    /// AddMultipleAttributes leaves "class" out, so it doesn't overwrite the merged "switch ..."
    /// class.
    /// </summary>
    protected string GetCssClass()
    {
        if (Attributes is not null && Attributes.TryGetValue("class", out object? val) && !string.IsNullOrEmpty(Convert.ToString(val)))
        {
            return $"{val}";
        }
        // An empty result leaves the class as "switch " with a trailing space; a caller class
        // "big" gives "switch big".
        return "";
    }

    /// <summary>
    /// Left out the same way as "class": the caller's style is appended after "display : none; "
    /// rather than replacing it.
    /// </summary>
    protected string GetStyle()
    {
        if (Attributes is not null && Attributes.TryGetValue("style", out object? val) && !string.IsNullOrEmpty(Convert.ToString(val)))
        {
            return $"{val}";
        }
        return "";
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "switch_content cursor-pointer");
        // A disabled switch is only dimmed here; clicks still reach OnChange, which ignores them.
        builder.AddAttribute(4, "style", Disabled ? "opacity: 0.6" : "opacity: 1");

        builder.OpenElement(5, "input");
        // The same resolved id goes on the input and on both labels' for, so the labels point to
        // this input.
        builder.AddAttribute(6, "id", GetId());
        builder.AddAttribute(7, "type", "checkbox");
        builder.AddAttribute(8, "class", "switch " + GetCssClass());
        builder.AddAttribute(9, "style", "display : none; " + GetStyle());
        // The dictionary is added after id and type, so a captured "id" or "type" is written again
        // over them; it also carries "checked" and "disabled" from OnParametersSet.
        builder.AddMultipleAttributes(10, Attributes.Where(a => a.Key != "class" && a.Key != "style"));
        builder.CloseElement();

        builder.AddMarkupContent(11, "\r\n      ");

        builder.OpenElement(12, "label");
        builder.AddAttribute(13, "for", GetId());
        builder.AddAttribute(14, "class", "switch_label cursor-pointer");
        // Both labels take the same handler, so the text and the visual switch respond alike.
        builder.AddAttribute(15, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, OnChange));
        builder.AddContent(16, ChildContent);
        builder.CloseElement();

        builder.AddMarkupContent(17, "\r\n      ");

        builder.OpenElement(18, "label");
        builder.AddAttribute(19, "class", "switch");
        builder.AddAttribute(20, "for", GetId());
        builder.AddAttribute(21, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, OnChange));
        // Sets the CSS variable --main-color to var() of whatever name BootstrapColor builds from
        // the "--bs" prefix and Color, so the stylesheet can colour the switch from it.
        builder.AddAttribute(22, "style", "--main-color:var(" + BootstrapColor("--bs", Color) + ")");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
