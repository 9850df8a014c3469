/*
 * Renders each bound input component with bUnit, drives it through DOM events such as Input,
 * Change, Focus and Click, and checks both the markup and the values that flow back. Most tests
 * bind a local variable with Bind, so a Change that the component writes through ValueChanged
 * shows up in that variable. Some render again with new parameters to check that a component
 * follows a value set by the page. The AMMTAPPMSRSN tests read its slots as bits of a byte.
 */
using AmiLite.Enums;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Globalization;
using velmeTia.Binding;
using Xunit;
using static AmiLite.HtmlOptions;

namespace velmeTia.Tests;

/// <summary>
/// BunitContext supplies Render, the test renderer and JSInterop, which by default throws on any JS
/// call not set up first.
/// </summary>
public class BindingTests : BunitContext
{
    [Fact]
    public void TextBoxFor_binds_reports_keystrokes_and_takes_focus()
    {
        string? text = null;
        var typed = new List<string>();
        var cut = Render<TextBoxFor>(ps => ps
            .Bind(p => p.Value, text, v => text = v)
            .Add(p => p.Label, "Nom")
            .Add(p => p.InputType, WebInputType.Search)
            .Add(p => p.Callback_Oniput, (string s) => typed.Add(s))
            .AddUnmatched("style", "color:red"));

        var input = cut.Find("input");
        Assert.Equal("search", input.GetAttribute("type"));
        // The component's own style ends in a rem value and the captured style attribute is
        // appended after it.
        Assert.EndsWith("rem; color:red", cut.Find("div").GetAttribute("style"));
        Assert.Contains("Nom", cut.Find("label").TextContent);
        // Input reports the keystroke to Callback_Oniput only, and Change alone commits to the
        // bound value; so typed holds "Du" and text ends as "Dupont".
        input.Input("Du");
        input.Change("Dupont");
        Assert.Equal(new[] { "Du" }, typed);
        Assert.Equal("Dupont", text);
        // FocusAsync goes through Blazor's focus helper in JS; without this setup the strict
        // JSInterop would throw on the call.
        JSInterop.SetupVoid("Blazor._internal.domWrapper.focus", _ => true);
        cut.InvokeAsync(() => cut.Instance.FocusAsync());
        Assert.Single(JSInterop.Invocations, i => i.Identifier == "Blazor._internal.domWrapper.focus");
    }

    [Fact]
    public void AreaFor_binds_and_puts_required_or_disabled_on()
    {
        string? text = null;
        var typed = new List<string>();
        var cut = Render<AreaFor>(ps => ps
            .Bind(p => p.Value, text, v => text = v)
            .Add(p => p.Label, "Note")
            .Add(p => p.Required, true)
            .Add(p => p.CallBackOniput, (string s) => typed.Add(s)));

        var area = cut.Find("textarea");
        Assert.True(area.HasAttribute("required"));
        area.Input("a");
        area.Change("abc");
        Assert.Equal(new[] { "a" }, typed);
        Assert.Equal("abc", text);

        // The second render swaps Required for Disabled, and the attributes must follow the new
        // parameters, not the first ones.
        cut.Render(ps => ps.Add(p => p.Required, false).Add(p => p.Disabled, true));
        Assert.True(cut.Find("textarea").HasAttribute("disabled"));
        Assert.False(cut.Find("textarea").HasAttribute("required"));
    }

    [Fact]
    public void DateTimeFor_parses_the_date_and_clearing_stores_Minvalue()
    {
        var date = DateTime.MinValue;
        var changes = 0;
        var min = new DateTime(2000, 1, 1);
        var cut = Render<DateTimeFor>(ps => ps
            .Bind(p => p.Value, date, v => date = v)
            .Add(p => p.Minvalue, min)
            .Add(p => p.OnChange, () => changes++)
            .Add(p => p.ChildContent, "<i class=\"icon\"></i>"));

        // A string passed for ChildContent is rendered as markup, so the icon appears inside the
        // search-icon wrapper.
        Assert.NotNull(cut.Find(".elem-from-group-search-icon .icon"));
        cut.Find("input").Change("2024-03-05");
        Assert.Equal(new DateTime(2024, 3, 5), date);
        // An empty input stores the Minvalue given, not DateTime.MinValue; OnChange runs for both
        // changes, hence the count of 2.
        cut.Find("input").Change("");
        Assert.Equal(min, date);
        Assert.Equal(2, changes);
    }

    [Fact]
    public void HourFor_parses_the_time()
    {
        var hour = DateTime.MinValue;
        var cut = Render<HourFor>(ps => ps.Bind(p => p.Value, hour, v => hour = v));
        cut.Find("input").Change("09:05:00");
        // Only the time of day is checked; the date part left by parsing is not asserted.
        Assert.Equal(new TimeSpan(9, 5, 0), hour.TimeOfDay);
    }

    [Fact]
    public void DoubleFor_parses_invariant_culture_with_its_bounds()
    {
        double number = 0;
        var cut = Render<DoubleFor>(ps => ps
            .Bind(p => p.Value, number, v => number = v)
            .Add(p => p.Min, 1).Add(p => p.Max, 9).Add(p => p.Step, 0.5));
        var input = cut.Find("input");
        // Bounds and step come out as plain strings in the attributes.
        Assert.Equal(("1", "9", "0.5"), (input.GetAttribute("min"), input.GetAttribute("max"), input.GetAttribute("step")));
        input.Change("1.5");
        Assert.Equal(1.5, number);

        var culture = CultureInfo.CurrentCulture;
        // Under fr-FR the step must still read "0.5", not "0,5", since HTML number attributes take
        // a dot; the finally restores the culture so later tests don't run in French.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try { Assert.Equal("0.5", Render<DoubleFor>(ps => ps.Bind(p => p.Value, 0, v => { }).Add(p => p.Step, 0.5)).Find("input").GetAttribute("step")); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void InputNumberFor_binds_an_int()
    {
        int number = 0;
        var cut = Render<InputNumberFor>(ps => ps.Bind(p => p.Value, number, v => number = v));
        cut.Find("input").Change("42");
        Assert.Equal(42, number);
    }

    [Fact]
    public void DropdownEnumFor_lists_descriptions_and_sets_the_pick()
    {
        var align = TextAlign.left;
        var cut = Render<DropdownEnumFor<TextAlign>>(ps => ps.Bind(p => p.Value, align, v => align = v));
        // Options show each member's Description while Change takes the member name, "center", as
        // the option value.
        Assert.Equal(new[] { "text-start", "text-center", "text-end" }, cut.FindAll("option").Select(o => o.TextContent));
        cut.Find("select").Change("center");
        Assert.Equal(TextAlign.center, align);
    }

    [Fact]
    public void DropdownEnumFor_lists_an_aliased_value_once()
    {
        var cut = Render<DropdownEnumFor<CheckingState>>(ps => ps.Bind(p => p.Value, CheckingState.Check, v => { }));
        // CheckingState declares five names over three values; each value is listed once.
        Assert.Equal(3, cut.FindAll("option").Count);
    }

    [Fact]
    public void DropdownEnumFor_reports_a_value_that_does_not_convert()
    {
        var model = new Model { Answer = NonOui.Oui };
        var context = new EditContext(model);
        // The EditContext is cascaded and ValueExpression names the model property, so the
        // component can file a validation message against that field.
        var cut = Render<DropdownEnumFor<NonOui>>(ps => ps
            .AddCascadingValue(context)
            .Add(p => p.Value, model.Answer)
            .Add(p => p.ValueChanged, v => model.Answer = v)
            .Add(p => p.ValueExpression, () => model.Answer));
        // A string that names no NonOui member leaves the model at Oui and adds the component's
        // validation message instead.
        cut.Find("select").Change("Peut-être");
        Assert.Equal(NonOui.Oui, model.Answer);
        Assert.Contains("Sélection non valide !", context.GetValidationMessages());
    }

    /// <summary>
    /// Holds the field that the EditContext validates in the DropdownEnumFor test.
    /// </summary>
    class Model
    {
        public NonOui Answer { get; set; }
    }

    [Fact]
    public void CheckboxEnumFor_sets_Oui_and_raises_its_callbacks()
    {
        var value = NonOui.Non;
        var signs = new List<bool>();
        var changes = 0;
        var cut = Render<CheckboxEnumFor>(ps => ps
            .Bind(p => p.Value, value, v => value = v)
            .Add(p => p.Id, "cb")
            .Add(p => p.CheckboxSigne, (bool b) => signs.Add(b))
            .Add(p => p.Onchange, () => changes++));
        Assert.False(cut.Find("input").HasAttribute("checked"));

        cut.Find("input").Change(true);
        Assert.Equal(NonOui.Oui, value);
        cut.Find("input").Change(false);
        Assert.Equal(NonOui.Non, value);
        // The test expects CheckboxSigne to get the opposite of each new checked state: checking
        // then unchecking reports false then true; Onchange runs once per change.
        Assert.Equal(new[] { false, true }, signs);
        Assert.Equal(2, changes);

        // A fresh render bound to Oui starts checked.
        var shown = Render<CheckboxEnumFor>(ps => ps.Bind(p => p.Value, NonOui.Oui, v => { }).Add(p => p.Id, "cb2"));
        Assert.True(shown.Find("input").HasAttribute("checked"));
    }

    [Fact]
    public void SwitchFor_flips_the_bool_and_colours_the_lever()
    {
        var on = false;
        var cut = Render<SwitchFor>(ps => ps.Bind(p => p.Value, on, v => on = v).Add(p => p.Id, "sw").Add(p => p.BGColor, WebColor.Success));
        // The lever has no colour while off; BGColor Success adds bg-success once the switch is
        // on.
        Assert.DoesNotContain("bg-success", cut.Find(".lever").ClassName);
        cut.Find("input").Change(true);
        Assert.True(on);
        Assert.Contains("bg-success", cut.Find(".lever").ClassName);
    }

    [Fact]
    public void SwitchEnumFor_flips_the_NonOui()
    {
        var value = NonOui.Non;
        var cut = Render<SwitchEnumFor>(ps => ps.Bind(p => p.Value, value, v => value = v).Add(p => p.Id, "sw").Add(p => p.BGColor, WebColor.Danger));
        cut.Find("input").Change(true);
        Assert.Equal(NonOui.Oui, value);
        Assert.Contains("bg-danger", cut.Find(".lever").ClassName);
    }

    [Fact]
    public void SwitchEnumFor_follows_a_value_set_later()
    {
        var value = NonOui.Non;
        var cut = Render<SwitchEnumFor>(ps => ps.Bind(p => p.Value, value, v => value = v).Add(p => p.Id, "sw"));
        // Passing Oui from outside after the first render must reach the checkbox, and a later
        // change still writes back through the original binding.
        cut.Render(ps => ps.Add(p => p.Value, NonOui.Oui));
        Assert.True(cut.Find("input").HasAttribute("checked"));
        cut.Find("input").Change(false);
        Assert.Equal(NonOui.Non, value);
    }

    /// <summary>
    /// Renders a SearchFor with two lower-case suggestions and records each reported keystroke and
    /// pick; set receives the bound value.
    /// </summary>
    IRenderedComponent<SearchFor> RenderSearch(List<string> typed, List<string> picked, Action<string?> set)
    {
        return Render<SearchFor>(ps => ps
            .Bind(p => p.Value, null, set)
            .Add(p => p.List_Dropdown, new List<string> { "nantes", "nice" })
            .Add(p => p.Callback_Oniput, (string s) => typed.Add(s))
            .Add(p => p.Callback_Onclick_Dropdown, (string s) => picked.Add(s)));
    }

    [Fact]
    public void SearchFor_lists_suggestions_while_focused_and_a_click_picks_one()
    {
        string? value = null;
        List<string> typed = new(), picked = new();
        var cut = RenderSearch(typed, picked, v => value = v);
        // No suggestions show before the input has focus.
        Assert.Empty(cut.FindAll(".dropdown-item"));

        cut.Find("input").Input("n");
        cut.Find("input").Focus();
        // Suggestions are shown in upper case.
        Assert.Equal(new[] { "NANTES", "NICE" }, cut.FindAll(".dropdown-item").Select(b => b.TextContent));
        cut.FindAll(".dropdown-item")[1].Click();

        Assert.Equal(new[] { "n" }, typed);
        Assert.Equal(new[] { "NICE" }, picked);
        Assert.Equal("NICE", value);
        // A click reports the upper-cased pick, writes it to the bound value and closes the list.
        Assert.Empty(cut.FindAll(".dropdown-item"));

        // A page that passes no list gets a search box with no suggestions.
        var bare = Render<SearchFor>(ps => ps.Bind(p => p.Value, null, v => { }));
        bare.Find("input").Focus();
        Assert.Empty(bare.FindAll(".dropdown-item"));
    }

    [Fact]
    public void SearchFor_rules_after_a_pick_and_on_focus_out()
    {
        List<string> typed = new(), picked = new();
        var cut = RenderSearch(typed, picked, v => { });
        cut.Find("input").Focus();

        // Focus leaving while the pointer is on the list keeps it open; elsewhere it closes.
        cut.Find(".dropdown-item").MouseOver();
        cut.Find("input").FocusOut();
        Assert.Equal(2, cut.FindAll(".dropdown-item").Count);
        cut.Find(".dropdown-item").MouseOut();
        cut.Find("input").FocusOut();
        Assert.Empty(cut.FindAll(".dropdown-item"));

        // After a pick, a new list from the page stays closed and the next input is not reported.
        cut.Find("input").Focus();
        cut.Find(".dropdown-item").Click();
        cut.Render(ps => ps.Add(p => p.List_Dropdown, new List<string> { "nancy" }));
        Assert.Empty(cut.FindAll(".dropdown-item"));
        cut.Find("input").Input("x");
        // The earlier Focus and Click reported no keystroke, so an empty list proves the input
        // after the pick was dropped.
        Assert.Empty(typed);
    }

    [Fact]
    public void SearchFor_closes_on_focus_out_after_a_picked_item()
    {
        var cut = RenderSearch(new(), new(), v => { });
        cut.Find("input").Focus();
        cut.Find(".dropdown-item").MouseOver();
        // The hover recorded before the pick must not keep the list open later on.
        cut.Find(".dropdown-item").Click();
        cut.Find("input").Input("n");
        cut.Render(ps => ps.Add(p => p.List_Dropdown, new List<string> { "nancy" }));
        // An input after the pick lets the next list from the page show again, here with its one
        // item.
        Assert.Single(cut.FindAll(".dropdown-item"));
        cut.Find("input").FocusOut();
        Assert.Empty(cut.FindAll(".dropdown-item"));
    }

    [Fact]
    public void AMMTAPPMSRSN_toggles_slots_into_bits()
    {
        byte slots = 0;
        var cut = Render<AMMTAPPMSRSN>(ps => ps.Bind(p => p.Value, slots, v => slots = v));
        Assert.Equal(new[] { "AM", "MT", "AP", "PM", "SR", "SN" }, cut.FindAll("button").Select(b => b.TextContent));
        cut.FindAll("button")[0].Click();
        cut.FindAll("button")[3].Click();
        // Slots 0 and 3 set bits worth 1 and 8, so the byte reads 9.
        Assert.Equal(9, slots);

        var shown = Render<AMMTAPPMSRSN>(ps => ps.Bind(p => p.Value, (byte)9, v => { }).Add(p => p.ShowTAP, true).Add(p => p.BGColor, WebColor.Primary));
        var buttons = shown.FindAll("button");
        Assert.Equal("TAP", buttons[6].TextContent);
        // Value 9 colours slots 0 and 3 only, and ShowTAP adds a seventh button.
        Assert.Equal(new[] { 0, 3 }, Enumerable.Range(0, 7).Where(i => buttons[i].ClassList.Contains("bg-primary")));
    }

    [Fact]
    public void AMMTAPPMSRSN_follows_a_value_set_later()
    {
        byte slots = 0;
        var cut = Render<AMMTAPPMSRSN>(ps => ps.Bind(p => p.Value, slots, v => slots = v));
        cut.FindAll("button")[3].Click();
        cut.FindAll("button")[5].Click();
        // Slots 3 and 5 give 8 plus 32, so 40.
        Assert.Equal(40, slots);
        cut.Render(ps => ps.Add(p => p.Value, (byte)9));
        cut.FindAll("button")[1].Click();
        // The toggle works from the value set later, 9, not the earlier 40: adding slot 1's bit,
        // 2, gives 11.
        Assert.Equal(11, slots);
    }
}
