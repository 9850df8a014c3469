/*
 * A multi-line text input bound to a string, whose floating label sits lowered while the box is
 * empty and unfocused and raised otherwise. AreaForBase holds the Textbox_Is_Empty flag: it is set
 * from the bound value at start-up and on focus-out, and cleared by focus or by a click on the box
 * or its label. AreaFor builds the markup by hand, a textarea and then a label inside one div, and
 * reads that flag on every render. Each keystroke goes out through CallBackOniput, while the bound
 * value changes only when the browser's change event writes it back.
 */
using System.Diagnostics.CodeAnalysis;
using AmiLite;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using static AmiLite.HtmlOptions;

#pragma warning disable 8618

namespace velmeTia.Binding;

public partial class AreaForBase : InputBase<string>
{
    [Parameter] public string Id { get; set; } = "";
    [Parameter] public EventCallback<string> CallBackOniput { get; set; }
    [Parameter] public bool Required { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter,EditorRequired] public string Label { get; set; }
    [Parameter] public WebSize Size { get; set; } = WebSize.Middle;
    [Parameter] public int Rows { get; set; } = 3;
    [Parameter] public int Margin_top { get; set; } = 3;
    [Parameter] public int Margin_bottom { get; set; } = 3;
    
    /// <summary>
    /// True keeps the label in its lowered position; only the three handlers below change it
    /// between renders.
    /// </summary>
    protected bool Textbox_Is_Empty;
    
    protected override void OnInitialized()
    {
        // Taken from the bound value so that a prefilled area shows its label raised on the first
        // render.
        Textbox_Is_Empty = string.IsNullOrEmpty(CurrentValue );
    }

    protected void OnFocus()
    {
        // Raises the label even when the box is still empty, so it does not overlap the caret.
        Textbox_Is_Empty = false;
    }

    protected void OnFocusout()
    {
        // On leaving the box the label drops back only if nothing was entered.
        Textbox_Is_Empty = string.IsNullOrEmpty(CurrentValue);
    }
    
    protected override bool TryParseValueFromString(string? value, [MaybeNullWhen(false)] out string result,
       [NotNullWhen(false)] out string? validationErrorMessage)
    {
       // Null text becomes an empty string and parsing always succeeds, so this component never
       // reports a parse error.
       result = value ?? "";
       validationErrorMessage = null;
       return true;
    }
}

public class AreaFor : AreaForBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "btn-group w-100");
        // The margin digits are pasted after "0.", so Margin_top 3 gives "margin-top:0.3rem" and
        // 15 gives "0.15rem".
        builder.AddAttribute(2, "style", $"margin-top:0.{Margin_top}rem ;margin-bottom:0.{Margin_bottom}rem");
        // Required is checked first, so when both flags are true only the required attribute is
        // written. The start numbers keep each branch's sequence numbers apart: with a flag a
        // textarea uses 11 numbers (3–13 or 14–24), without one it uses 10 (25–34), so the label
        // can start at 35.
        if (Required)
        {
            BuildTextarea(builder, 3, "required");
        }
        else if (Disabled)
        {
            BuildTextarea(builder, 14, "disabled");
        }
        else
        {
            BuildTextarea(builder, 25, null);
        }
        builder.OpenElement(35, "label");
        // Read at render time, so the label moves on the render that follows each focus handler.
        builder.AddAttribute(36, "class", Textbox_Is_Empty ? "elem-form-group-label-down" : "elem-form-group-label-up");
        builder.AddAttribute(37, "for", Id);
        // A click on the label raises it the same way a focus on the textarea does.
        builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnFocus));
        builder.AddContent(39, Label);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Each call to AddAttribute takes the next number, so the caller's start value must leave room
    /// for every attribute written here.
    /// </summary>
    private void BuildTextarea(RenderTreeBuilder builder, int sequence, string? flag)
    {
        builder.OpenElement(sequence++, "textarea");
        if (flag != null)
        {
            // Only the attribute name is passed, which renders it as a boolean attribute such as
            // required or disabled.
            builder.AddAttribute(sequence++, flag);
        }
        // "lock-label" is added whenever a value is present, independent of the focus flag. An
        // empty value gives " form-control " followed by the size class, with a leading space.
        builder.AddAttribute(sequence++, "class",
            (string.IsNullOrEmpty(CurrentValue) ? "" : "lock-label") + " form-control " + HtmlOptions.BootstrapSize("form-control", Size));
        builder.AddAttribute(sequence++, "rows", Rows);
        builder.AddAttribute(sequence++, "id", Id);
        builder.AddAttribute(sequence++, "oninput",
            EventCallback.Factory.Create<ChangeEventArgs>(this, e => CallBackOniput.InvokeAsync(e.Value!.ToString())));
        builder.AddAttribute(sequence++, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, OnFocus));
        builder.AddAttribute(sequence++, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnFocus));
        builder.AddAttribute(sequence++, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, OnFocusout));
        // The value and onchange pair plus SetUpdatesAttributeName form the two-way binding: the
        // binder assigns the committed text straight to CurrentValue, and the renderer is told
        // that the browser itself updates "value".
        builder.AddAttribute(sequence++, "value", BindConverter.FormatValue(CurrentValue));
        builder.AddAttribute(sequence++, "onchange",
            EventCallback.Factory.CreateBinder(this, value => CurrentValue = value, CurrentValue));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
    }
}
