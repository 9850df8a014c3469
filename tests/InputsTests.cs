/*
 * Renders the input components with bUnit, types into them and leaves them, then checks what their
 * callbacks report. The components covered are the text, password, colour, area, number, postal
 * code and date inputs. Each test collects reports in a list or variable, so typing and focus-out
 * events can be compared in the order they occurred. Several tests also set Value from outside, to
 * show that the next focus-out reports the parent's value rather than the last text typed.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using velmeTia.Inputs;
using Xunit;

namespace velmeTia.Tests;

public class InputsTests : BunitContext
{
    [Fact]
    public void Input_reports_what_was_typed()
    {
        var seen = new List<string>();
        var cut = Render<Input>(ps => ps
            .Add(p => p.Label, "Ville")
            .Add(p => p.InputType, "text")
            .Add(p => p.Fontawesome, "fas fa-search")
            .Add(p => p.EventCallback_OnInput, s => seen.Add("input " + s))
            .Add(p => p.EventCallback_OnkeyUp, s => seen.Add("key " + s))
            .Add(p => p.EventCallback_OnFocusOut, s => seen.Add("out " + s))
            .Add(p => p.EventCallback_OnClickIcon, s => seen.Add("icon " + s)));

        Assert.Equal("Ville", cut.Find("label").TextContent);
        cut.Find("input").Input("Lyon");
        cut.Find("input").KeyUp("n");
        cut.Find("input").FocusOut();
        cut.Find("i.fa-search").Click();
        // Input, key up, focus out and icon click each report once, in that order. The focus-out
        // and icon reports carry the typed text.
        Assert.Equal(new[] { "input Lyon", "key n", "out Lyon", "icon Lyon" }, seen);
        // After the parent sets Value, focus out reports that value rather than the text typed
        // earlier.
        cut.Render(ps => ps.Add(p => p.Value, "Brest"));
        cut.Find("input").FocusOut();
        Assert.Equal("out Brest", seen[^1]);
        // Setting MultiLine_Rows renders a textarea with that row count instead of an input.
        Assert.NotNull(Render<Input>(ps => ps.Add(p => p.MultiLine_Rows, 3)).Find("textarea[rows='3']"));
    }

    [Fact]
    public void Textbox_password_color_and_area_report_the_last_typed_text()
    {
        var seen = new List<string?>();
        // All four components share one focus-out callback, so the list shows their reports in the
        // order the components were left.
        var focusOut = EventCallback.Factory.Create<string?>(this, s => seen.Add(s));
        var icon = EventCallback.Factory.Create<string?>(this, s => seen.Add("icon " + s));
        var textbox = Render<Textbox>(ps => ps.Add(p => p.Fontawesome, "fas fa-x").Add(p => p.EventCallback_OnFocusOut, focusOut).Add(p => p.EventCallback_OnClickIcon, icon));
        var password = Render<TextboxPassword>(ps => ps.Add(p => p.EventCallback_OnFocusOut, focusOut));
        var color = Render<Colorbox>(ps => ps.Add(p => p.EventCallback_OnFocusOut, focusOut));
        var area = Render<Area>(ps => ps.Add(p => p.MultiLine_Rows, 4).Add(p => p.EventCallback_OnFocusOut, focusOut));

        Assert.Equal("password", password.Find("input").GetAttribute("type"));
        Assert.Equal("color", color.Find("input").GetAttribute("type"));
        Assert.Equal("4", area.Find("textarea").GetAttribute("rows"));
        textbox.Find("input").Input("a");
        textbox.Find("input").FocusOut();
        textbox.Find("i.fa-x").Click();
        password.Find("input").Input("secret");
        password.Find("input").FocusOut();
        color.Find("input").Input("#ff0000");
        color.Find("input").FocusOut();
        area.Find("textarea").Input("ligne");
        area.Find("textarea").FocusOut();
        textbox.Render(ps => ps.Add(p => p.Value, "b"));
        textbox.Find("input").FocusOut();
        // The icon click on the textbox reports the text typed so far. The final "b" comes from
        // Value being set afterwards.
        Assert.Equal(new[] { "a", "icon a", "secret", "#ff0000", "ligne", "b" }, seen);
    }

    /// <summary>
    /// Eight characters or non-digits give 0 rather than no report, so the callback still fires.
    /// </summary>
    [Theory]
    [InlineData("42", 42)]
    [InlineData("12345678", 0)]
    [InlineData("douze", 0)]
    public void Number_keeps_whole_numbers_of_seven_characters_at_most(string typed, int reported)
    {
        int? seen = null;
        var cut = Render<Number>(ps => ps.Add(p => p.EventCallback_OnFocusOut, n => seen = n));
        cut.Find("input").Input(typed);
        cut.Find("input").FocusOut();
        Assert.Equal(reported, seen);
    }

    [Fact]
    public void PostalCode_keeps_digits_and_ignores_anything_but_five()
    {
        var typed = new List<string>();
        string? last = null;
        var cut = Render<PostalCode>(ps => ps
            .Add(p => p.Value, "29200")
            .Add(p => p.EventCallback_OnInput, s => typed.Add(s))
            .Add(p => p.EventCallback_OnFocusOut, s => last = s));
        // "75-001" is reduced to its five digits and reported. The four-digit and six-digit
        // entries raise nothing, so focus out still reports 75001.
        cut.Find("input").Input("75-001");
        cut.Find("input").Input("1234");
        cut.Find("input").Input("123456");
        cut.Find("input").FocusOut();
        Assert.Equal(new[] { "75001" }, typed);
        Assert.Equal("75001", last);
    }

    [Fact]
    public void DateTimeInput_raises_only_for_a_complete_date()
    {
        var dates = new List<DateTime>();
        var cut = Render<DateTimeInput>(ps => ps.Add(p => p.OnInput, d => dates.Add(d)));
        Assert.Equal("date", cut.Find("input").GetAttribute("type"));
        // A partial date such as year and month alone raises nothing.
        cut.Find("input").Input("2024-03");
        cut.Find("input").Input("2024-03-05");
        Assert.Equal(new[] { new DateTime(2024, 3, 5) }, dates);
    }

    [Fact]
    public void DateTimeInput_focus_out_reports_only_a_complete_date()
    {
        var dates = new List<DateTime>();
        var cut = Render<DateTimeInput>(ps => ps.Add(p => p.OnFocusOut, d => dates.Add(d)));
        cut.Find("input").Input("2024-03-05");
        cut.Find("input").FocusOut();
        // Clearing the field and leaving it raises nothing, so only the complete date was
        // reported.
        cut.Find("input").Input("");
        cut.Find("input").FocusOut();
        Assert.Equal(new[] { new DateTime(2024, 3, 5) }, dates);
    }
}
