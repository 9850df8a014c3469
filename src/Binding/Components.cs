/*
 * Base classes for bound form inputs, each deriving from InputBase with its own markup parameters
 * and its own way of turning browser text into the bound value. The dropdown converts through
 * BindConverter and reports a failure; the hour input keeps DateTime.MinValue as "no value"; the
 * number and text boxes keep the same empty-label flag as the text area and return the current
 * value from parsing. SearchBase coordinates a suggestion list through flags that its focus,
 * input, hover and click handlers share, so the list stays open long enough for a pick and is
 * cleared after one.
 */
using System.Diagnostics.CodeAnalysis;
using AmiCommun;
using AmiLite;
using AmiLite.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.ComponentModel.DataAnnotations;
using static AmiLite.HtmlOptions;
using static AmiLite.Enums.NonOui;

#pragma warning disable 8618

namespace velmeTia.Binding;
 

/// <summary>
/// A select bound to any TValue that BindConverter can convert from the option text.
/// </summary>
public class DropdownEnumForBase<TValue> : InputBase<TValue>
{
   [Parameter, Required] public int Id { get; set; }
   [Parameter] public string? Text { get; set; }
   [Parameter] public bool FirstChoiceDisabled { get; set; }
   [Parameter] public bool Disabled { get; set; }
   [Parameter] public RenderFragment? ChildContent { get; set; }
   [Parameter] public WebSize Size { get; set; } = WebSize.Middle;
   [Parameter] public int Margin_top { get; set; } = 3;
   [Parameter] public int Margin_bottom { get; set; } = 3;

  
   protected override bool TryParseValueFromString(string? value, [MaybeNullWhen(false)] out TValue result,
       [NotNullWhen(false)] out string? validationErrorMessage)
   {
      // Converts with no culture given; on failure the out value is the default and the message is
      // returned, which InputBase records as a validation message for the field.
      bool success = BindConverter.TryConvertTo<TValue>(value, null, out result);
      validationErrorMessage = success ? null : 
         "Sélection non valide !";
      return success;
   }
}

public class HourForBase : InputBase<DateTime>
{
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Label { get; set; }
    [Parameter] public WebSize Size { get; set; } = WebSize.Middle;
    [Parameter] public int Margin_top { get; set; } = 3;
    [Parameter] public int Margin_bottom { get; set; } = 3;

    /// <summary>
    /// DateTime cannot be null, so MinValue stands for an empty field: a cleared input sets null,
    /// the setter stores MinValue, and the getter turns it back into null so the input renders
    /// blank.
    /// </summary>
    public DateTime? _NullableValue
    {
        get => CurrentValue == DateTime.MinValue ? null : CurrentValue;
        set
        {
            if (value is null) { CurrentValue = DateTime.MinValue; }
            else { CurrentValue = (DateTime)value; }
        }
    }


    protected override bool TryParseValueFromString(string value, out DateTime result, out string validationErrorMessage)
    {
        // Uses the current culture. Null text gives MinValue, and text that cannot be read throws
        // instead of returning false.
        result = Convert.ToDateTime(value);
        validationErrorMessage = null;
        return true;
    }
}

public class InputNumberForBase : InputBase<int>
{
    [Parameter] public string? Id { get; set; } = null;
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public bool ReadOnly { get; set; }
    [Parameter] public bool IsRequired { get; set; }
    [Parameter] public string? CustomStyle { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public RenderFragment? Icon { get; set; }
    [Parameter] public EventCallback<string> Callback_Oniput { get; set; }
    [Parameter] public EventCallback Callback_Focusout { get; set; }
    [Parameter] public EventCallback Callback_Focus { get; set; }
    [Parameter] public WebSize Size { get; set; } = WebSize.Middle;
    [Parameter] public int Margin_top { get; set; } = 3;
    [Parameter] public int Margin_bottom { get; set; } = 3;
    protected bool Textbox_Is_Empty;

    protected override void OnInitialized()
    {
        // An int always formats as digits, even zero as "0", so the flag starts false and the
        // label starts raised.
        Textbox_Is_Empty = string.IsNullOrEmpty(Convert.ToString(CurrentValue));
    }
   
    protected override void OnParametersSet()
   {
       // This only ever clears the flag; a value that later becomes empty does not lower the label
       // until the next focus-out.
       if (!string.IsNullOrEmpty(Convert.ToString(CurrentValue))) { Textbox_Is_Empty = false; }
   }

    protected async Task OnFocus()
    {
        Textbox_Is_Empty = false;
        await Callback_Focus.InvokeAsync();

    }
    
    protected async Task OnFocusout()
    {
        Textbox_Is_Empty = string.IsNullOrEmpty(Convert.ToString(CurrentValue));
        await Callback_Focusout.InvokeAsync();
    }
    
    protected override bool TryParseValueFromString(string? value, out int result,
        out string? validationErrorMessage)
    {

        // The incoming text is ignored and the current value is returned, so setting the value as
        // text leaves it unchanged and never reports an error.
        result = CurrentValue;
        validationErrorMessage = null;
        return true;
    }
}

public class SearchBase : InputBase<string>
{
    /// <summary>
    /// Set while the pointer is over a list item, so that the focus-out which comes before the
    /// click does not close the list.
    /// </summary>
    public bool Cursor_Is_On_Dropdown;
    /// <summary>
    /// Set by a pick; it makes the next parameter update clear the list and the next input skip the
    /// parent callback.
    /// </summary>
    public bool Selected_From_Dropdown;
    protected bool Textbox_Focus;
    [Parameter] public string? Label { get; set; }
    [Parameter] public List<string>? List_Dropdown { get; set; }
    [Parameter] public bool Dropdown_Is_Open { get; set; }
    [Parameter] public int Margin_top { get; set; } = 3;
    [Parameter] public int Margin_bottom { get; set; } = 3;
    [Parameter] public EventCallback<string> Callback_Oniput { get; set; }
    [Parameter] public EventCallback<string> Callback_Onclick_Dropdown { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    protected override void OnParametersSet()
    {
        // The flag is not reset here, so every parameter update keeps the list empty and closed
        // until the next input clears the flag.
        if (Selected_From_Dropdown)
        {
            List_Dropdown = new();
            Dropdown_Is_Open = false;
            return;
        }
        // A page that passes no list has no suggestions.
        Dropdown_Is_Open = List_Dropdown?.Any() == true && Textbox_Focus;
    }

    protected async Task Textbox_Oniput(string value)
    {
        // After a pick the first input is not forwarded; from the second one on, input reaches the
        // parent again.
        if (!Selected_From_Dropdown) 
        {
            await Callback_Oniput.InvokeAsync(value);
        }
        Selected_From_Dropdown = false;
    }
    protected void Textbox_Onfocusout()
    {
        // Leaving the box while the pointer is over an item keeps the list open so that the click
        // on the item still lands.
        if (!Cursor_Is_On_Dropdown) 
        {
            Dropdown_Is_Open = false;
            Textbox_Focus = false;
        }
    }
    protected void Textbox_Onfocus()
    {
        Textbox_Focus = true;
        // Opens the list even when it has no items; the next parameter update closes it again if
        // the list is empty.
        Dropdown_Is_Open = true;
    }

    protected async Task Dropdown_Item_Onclick(string value)
    {
        Selected_From_Dropdown = true;
        // The clicked item is removed, so its mouseout never comes.
        Cursor_Is_On_Dropdown = false;
        // The pick is upper-cased, so "paris" is stored and sent to the parent as "PARIS", and the
        // list is emptied before the callback runs.
        CurrentValue = value.ToUpper();
        List_Dropdown = new();
        await Callback_Onclick_Dropdown.InvokeAsync(CurrentValue);
    }
    
    protected void Dropdown_Item_Mouseover()
    {
        Cursor_Is_On_Dropdown = true;
    }
    protected void Dropdown_Item_Mouseout()
    {
        Cursor_Is_On_Dropdown = false;
    }
    
    protected override bool TryParseValueFromString(string? value, [MaybeNullWhen(false)] out string? result,
        [NotNullWhen(false)] out string? validationErrorMessage)
    {
        result = value;
        validationErrorMessage = null;
        return true;
    }
}

public class SwitchEnumForBase : InputBase<NonOui>
{
    [Parameter, Required] public string? Id { get; set; }
    [Parameter] public WebColor BGColor { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public string? CustomClass { get; set; }

    protected void Switch_Onchange(bool SwitchedOn)
    {
        CurrentValue = SwitchedOn.ToNonOui();
    }

    /// <summary>
    /// The flag's mapping to the enum comes from ToNonOui.
    /// </summary>
    protected override bool TryParseValueFromString(string? value, [MaybeNullWhen(false)] out NonOui result,
        [NotNullWhen(false)] out string? validationErrorMessage)
    {
        // Enum.Parse takes a member's name or number and throws on other text, so failure is never
        // reported as false.
        result = Enum.Parse<NonOui>(value!);
        validationErrorMessage = null;
        return true;
    }
}

public class SwitchForBase : InputBase<bool>
{
    [Parameter, Required] public string? Id { get; set; }
    [Parameter] public WebColor BGColor { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public string? CustomClass { get; set; }
    protected override bool TryParseValueFromString(string? value, [MaybeNullWhen(false)] out bool result,
        [NotNullWhen(false)] out string? validationErrorMessage)
    {
        // Accepts "True" or "False" in any letter case, with surrounding spaces allowed; null
        // gives false and any other text throws.
        result = Convert.ToBoolean(value);
        validationErrorMessage = null;
        return true;
    }
}

public class TextBoxForBase : InputBase<string?>
{
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Label { get; set; }
    [Parameter] public bool ReadOnly { get; set; }
    [Parameter] public bool IsRequired { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public WebColor BorderColor { get; set; }
    [Parameter] public WebInputType InputType { get; set; } = WebInputType.Text;
    [Parameter] public WebSize Size { get; set; } = WebSize.Middle;
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public EventCallback<string> Callback_Oniput { get; set; }
    [Parameter] public EventCallback Callback_Focusout { get; set; }
    [Parameter] public EventCallback Callback_Focus { get; set; }
    [Parameter] public EventCallback Callback_KeyPress { get; set; }
    [Parameter] public int Margin_top { get; set; } = 3;
    [Parameter] public int Margin_bottom { get; set; } = 3;
    
    protected bool Textbox_Is_Empty;
    
    protected override void OnInitialized()
    {
        Textbox_Is_Empty = string.IsNullOrEmpty(CurrentValue);
    }
   
    protected override void OnParametersSet()
   {
       // The same one-way rule as the number box: a non-empty value raises the label, but an empty
       // one does not lower it.
       if (!string.IsNullOrEmpty(CurrentValue )) { Textbox_Is_Empty = false; }
   }

    protected async Task OnFocus()
    {
        Textbox_Is_Empty = false;
        await Callback_Focus.InvokeAsync();

    }
    
    protected async Task OnFocusout()
    {
        Textbox_Is_Empty = string.IsNullOrEmpty(CurrentValue);
        await Callback_Focusout.InvokeAsync();
    }
    
    protected async Task OnKeyPress()
    { 
        await Callback_KeyPress.InvokeAsync();
    }
    
    protected override bool TryParseValueFromString(string? value, out string? result,
        out string? validationErrorMessage)
    {
        // Parsing returns the current value rather than the text, so binding through text never
        // changes it.
        result = CurrentValue;
        validationErrorMessage = null;
        return true;
    }
    /// <summary>
    /// Assigned when the markup captures the input; until a render has done so there is no element
    /// for FocusAsync to focus.
    /// </summary>
    protected ElementReference InputElement;

    public async Task FocusAsync()
    {
        await InputElement.FocusAsync();
    }
    protected string GetStyle()
    {
        // Returns the caller's style attribute as text, for example "width:50%", or an empty
        // string when it is missing or empty.
        if (this.AdditionalAttributes != null &&
            AdditionalAttributes.TryGetValue("style", out object? customStyle) &&
            !string.IsNullOrEmpty(Convert.ToString(customStyle)))
        {
            return @$"{customStyle}";
        }
        return "";
    }
    
}
