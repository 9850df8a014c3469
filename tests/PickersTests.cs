/*
 * Tests the date and hour pickers, the DropdownDate period navigator and the select components by
 * rendering them and raising change, click and key events. RenderDates wires a mode, a start date,
 * optional periods and a callback that collects each reported DateTime. Label rebuilds the text
 * DropdownDate shows for each mode, so the expected list ends can be given as dates. Start is
 * fixed so the entry counts in the theory do not depend on today, except in the one test that
 * renders around DateTime.Today.
 */
using AmiLite;
using AmiLite.Enums;
using Bunit;
using Microsoft.AspNetCore.Components;
using velmeTia.Dropdowns;
using velmeTia.Selects;
using Xunit;
using static AmiLite.HtmlOptions;

namespace velmeTia.Tests;

public class PickersTests : BunitContext
{
    [Fact]
    public void DatePicker_reports_yyyyMMdd()
    {
        var seen = new List<string>();
        // The unmatched style is appended after the component's own margin style on the wrapping
        // div.
        var cut = Render<DatePicker>(ps => ps.Add(p => p.OnChange, s => seen.Add(s)).AddUnmatched("style", "color:red"));
        Assert.EndsWith("margin-bottom:0.3rem; color:red", cut.Find("div").GetAttribute("style"));
        // The browser's ISO value is reported in compact year-month-day form. Clearing the input
        // reports an empty string.
        cut.Find("input").Change("2024-03-05");
        cut.Find("input").Change("");
        Assert.Equal(new[] { "20240305", "" }, seen);
    }

    [Fact]
    public void HourPicker_reports_HHmm_and_keeps_the_date()
    {
        var seen = new List<string>();
        // Value carries a date and a time with seconds. Changes replace only the time part.
        var cut = Render<HourPicker>(ps => ps.Add(p => p.Value, new DateTime(2024, 5, 3, 17, 45, 12)).Add(p => p.OnChange, s => seen.Add(s))
            .AddUnmatched("style", "color:red").AddUnmatched("step", "60"));
        Assert.EndsWith("margin-bottom:0.3rem; color:red", cut.Find("div").GetAttribute("style"));
        // Extra attributes such as step are passed on to the input element.
        Assert.Equal("60", cut.Find("input").GetAttribute("step"));
        // "9:05" is reported as "09:05", and Value keeps its date with the seconds set to zero.
        cut.Find("input").Change("9:05");
        Assert.Equal(new DateTime(2024, 5, 3, 9, 5, 0), cut.Instance.Value);
        // An empty input is reported as "00:00" and leaves Value at midnight of the same date.
        cut.Find("input").Change("");
        Assert.Equal(new[] { "09:05", "00:00" }, seen);
        Assert.Equal(new DateTime(2024, 5, 3), cut.Instance.Value);
    }

    static readonly DateTime Start = new DateTime(2026, 12, 16, 10, 30, 0);

    IRenderedComponent<DropdownDate> RenderDates(JSM mode, List<DateTime> picks, DateBeginEnd[]? periods = null, DateTime? start = null)
    {
        return Render<DropdownDate>(ps => ps
            .Add(p => p.Mode, mode)
            .Add(p => p.StartDate, start ?? Start)
            .Add(p => p.Periods, periods!)
            .Add(p => p.EventCallback, d => picks.Add(d)));
    }

    /// <summary>
    /// Formats use the current culture, so month names follow the test thread's culture. A week
    /// label spans its first day to six days later and ends with the week number. A Semestre label
    /// runs from its month to two months later.
    /// </summary>
    static string Label(JSM mode, DateTime d) => mode switch
    {
        JSM.Jour => d.ToString("dd MMM yyyy"),
        JSM.Semaine => d.ToString("dd MMM yy") + " au " + d.AddDays(6).ToString("dd MMM yy") + " (" + AmiCommun.DateHours.WeekNumber(d) + ")",
        JSM.Mois => d.ToString("MMMM yyyy"),
        JSM.Semestre => d.ToString("MMMM") + " à " + d.AddMonths(2).ToString("MMMM yyyy"),
        _ => d.ToString("yyyy"),
    };

    [Fact]
    public void DropdownDate_lists_the_months_around_today_and_steps_with_the_arrows()
    {
        var picks = new List<DateTime>();
        var today = DateTime.Today;
        // In Mois mode the list holds 11 entries: five months before the start month, that month,
        // and five after.
        var cut = RenderDates(JSM.Mois, picks, start: today);
        var options = cut.FindAll("option");
        Assert.Equal(11, options.Count);
        var current = options.Single(o => o.HasAttribute("selected"));
        Assert.Equal(Label(JSM.Mois, today), current.TextContent);
        // The tests expect the selected entry in text-success, the earliest in text-warning and
        // the latest in text-dark.
        Assert.Contains("text-success", current.ClassName);
        Assert.Contains("text-warning", options[0].ClassName);
        Assert.Contains("text-dark", options[10].ClassName);

        // Link 1 steps forward and link 0 steps back. Arrows report the first of the month, not
        // today's day, so the picks are next month's first day and then this month's.
        cut.FindAll("a.page-link")[1].Click();
        cut.FindAll("a.page-link")[0].Click();
        var first = new DateTime(today.Year, today.Month, 1);
        Assert.Equal(new[] { first.AddMonths(1), first }, picks);
    }

    /// <summary>
    /// Each row gives the number of entries around Start and the dates whose labels open and close
    /// the list. For example, Annee lists 11 years, five on either side of Start's year.
    /// </summary>
    [Theory]
    [InlineData(JSM.Jour, 182, "2026-09-16", "2027-03-16")]
    [InlineData(JSM.Semaine, 27, "2026-09-14", "2027-03-15")]
    [InlineData(JSM.Mois, 11, "2026-07-01", "2027-05-01")]
    [InlineData(JSM.Semestre, 9, "2025-10-01", "2027-10-01")]
    [InlineData(JSM.Annee, 11, "2021-01-01", "2031-01-01")]
    public void DropdownDate_each_mode_lists_its_entries_and_stops_at_both_ends(JSM mode, int count, string first, string last)
    {
        var picks = new List<DateTime>();
        var cut = RenderDates(mode, picks);
        var options = cut.FindAll("option").Select(o => o.TextContent).ToList();
        Assert.Equal(count, options.Count);
        Assert.Equal(Label(mode, DateTime.Parse(first)), options[0]);
        Assert.Equal(Label(mode, DateTime.Parse(last)), options[^1]);

        // Selecting the last entry disables the forward item at index 2. Clicking it then leaves
        // ValueDate, the shown label, unchanged.
        cut.Find("select").Change(options[^1]);
        Assert.Contains("disabled", cut.FindAll("li.page-item")[2].ClassName);
        cut.FindAll("a.page-link")[1].Click();
        Assert.Equal(options[^1], cut.Instance.ValueDate());

        // The same check at the start: the first entry disables the back item, and clicking it
        // changes nothing.
        cut.Find("select").Change(options[0]);
        Assert.Contains("disabled", cut.FindAll("li.page-item")[0].ClassName);
        cut.FindAll("a.page-link")[0].Click();
        Assert.Equal(options[0], cut.Instance.ValueDate());
    }

    [Fact]
    public void DropdownDate_keeps_its_place_when_the_page_renders_again()
    {
        var picks = new List<DateTime>();
        // A re-render with the same parameters does not reset the position to StartDate. Each
        // arrow step continues from the last one, which gives one day ahead, two days ahead, then
        // one day ahead again, as dates only.
        var cut = RenderDates(JSM.Jour, picks);
        cut.FindAll("a.page-link")[1].Click();
        cut.Render();
        cut.FindAll("a.page-link")[1].Click();
        cut.Render();
        cut.FindAll("a.page-link")[0].Click();
        Assert.Equal(new[] { Start.Date.AddDays(1), Start.Date.AddDays(2), Start.Date.AddDays(1) }, picks);
    }

    [Fact]
    public void DropdownDate_keeps_a_pick_within_range()
    {
        var picks = new List<DateTime>();
        var cut = RenderDates(JSM.Mois, picks);
        // Choosing the earliest month label reports Start moved back five months. It keeps Start's
        // day and time, unlike the arrows, which report month starts.
        cut.Find("select").Change(Label(JSM.Mois, new DateTime(2026, 7, 1)));
        Assert.Equal(Start.AddMonths(-5), picks.Single());
    }

    [Fact]
    public void DropdownDate_periodique_lists_its_periods()
    {
        var periods = new[]
        {
            new DateBeginEnd { Label = "T1", Begin = new DateTime(2026, 1, 1), End = new DateTime(2026, 3, 31) },
            new DateBeginEnd { Label = "T2", Begin = new DateTime(2026, 4, 1), End = new DateTime(2026, 6, 30) },
            new DateBeginEnd { Label = "T3", Begin = new DateTime(2026, 7, 1), End = new DateTime(2026, 9, 30) },
        };
        var picks = new List<DateTime>();
        // The start date falls inside T2, so T2 is preselected.
        var cut = RenderDates(JSM.Periodique, picks, periods, new DateTime(2026, 5, 10));
        Assert.Equal(new[] { "T1", "T2", "T3" }, cut.FindAll("option").Select(o => o.TextContent));
        Assert.Equal("T2", cut.Find("option[selected]").TextContent);
        // The first forward step moves to T3. The second is at the end, so T3 is reported again.
        // Selecting T1 then reports its Begin.
        cut.FindAll("a.page-link")[1].Click();
        cut.FindAll("a.page-link")[1].Click();
        cut.Find("select").Change("T1");
        Assert.Equal(new[] { periods[2].Begin, periods[2].Begin, periods[0].Begin }, picks);
    }

    [Fact]
    public void DropdownFull_reports_changes_and_item_clicks()
    {
        string? changed = null;
        int clicked = 0;
        // One item with value 7 is built by hand in the child content. The placeholder "(choix)"
        // is the selected option until a change.
        var cut = Render<DropdownFull>(ps => ps
            .Add(p => p.Id, "liste")
            .Add(p => p.OnChange, e => changed = e.Value?.ToString())
            .Add(p => p.ChildContent, b =>
            {
                b.OpenComponent<DropdownFull_Item>(0);
                b.AddAttribute(1, "Value", 7);
                b.AddAttribute(2, "EventCallback", EventCallback.Factory.Create<int>(this, v => clicked = v));
                b.AddAttribute(3, "ChildContent", (RenderFragment)(c => c.AddContent(4, "Sept")));
                b.CloseComponent();
            }));
        Assert.Equal("(choix)", cut.Find("option[selected]").TextContent);
        // OnChange reports the raw value as the string "7", while the item's own callback gets the
        // int 7 when its option is clicked.
        cut.Find("select").Change("7");
        cut.Find("option[value='7']").Click();
        Assert.Equal(("7", 7), (changed, clicked));
    }

    [Fact]
    public void Select_Enum_opens_lists_descriptions_and_reports_the_pick()
    {
        var picks = new List<VerticalAlign>();
        // Exclude takes enum values as ints, so bottom is left out of the list.
        var cut = Render<Select_Enum<VerticalAlign>>(ps => ps
            .Add(p => p.Label, "Alignement")
            .Add(p => p.EmptyValue, "Aucun")
            .Add(p => p.Exclude, new[] { (int)VerticalAlign.bottom })
            .Add(p => p.OnChange, v => picks.Add(v)));
        // The list stays closed until the form-control is clicked. The EmptyValue text shows while
        // nothing is picked.
        Assert.Empty(cut.FindAll(".list-group-item"));
        Assert.Contains("Aucun", cut.Find(".form-control").TextContent);

        cut.Find(".form-control").Click();
        // The list opens with a "..." entry followed by the remaining values' descriptions. Index
        // 2 is therefore top, and picking it closes the list and shows its description.
        Assert.Equal(new[] { "...", "align-middle", "align-top" }, cut.FindAll(".list-group-item").Select(b => b.TextContent));
        cut.FindAll(".list-group-item")[2].Click();
        Assert.Equal(new[] { VerticalAlign.top }, picks);
        Assert.Empty(cut.FindAll(".list-group-item"));
        Assert.Contains("align-top", cut.Find(".form-control").TextContent);

        // With no parameters, CheckingState is expected to list three entries.
        var aliased = Render<Select_Enum<CheckingState>>();
        aliased.Find(".form-control").Click();
        Assert.Equal(3, aliased.FindAll(".list-group-item").Count);
    }

    [Fact]
    public void Select_stays_closed_when_disabled()
    {
        // Disabled stops the click from opening the list.
        var cut = Render<Select_Enum<NonOui>>(ps => ps.Add(p => p.Disabled, true));
        cut.Find(".form-control").Click();
        Assert.Empty(cut.FindAll(".list-group-item"));
    }

    [Fact]
    public void Select_ObjetId_shows_Choix_then_reports_the_pick()
    {
        ObjetId? picked = null;
        // The first Objet holds tag text to check rendering.
        var items = new[] { new ObjetId { Id = 1, Objet = "<b>Brest</b>" }, new ObjetId { Id = 2, Objet = "Quimper" } };
        var cut = Render<Select_ObjetId>(ps => ps.Add(p => p.Items, items).Add(p => p.EventCallback_OnChange, o => picked = o));
        Assert.Contains("Choix", cut.Find(".form-control").TextContent);
        cut.Find(".form-control").Click();
        // TextContent equal to the raw string shows that Objet is written as text, not parsed as
        // markup.
        Assert.Equal("<b>Brest</b>", cut.FindAll(".list-group-item")[0].TextContent);
        cut.FindAll(".list-group-item")[1].Click();
        // The callback receives the very ObjetId instance from Items, not a copy.
        Assert.Same(items[1], picked);
        Assert.Contains("Quimper", cut.Find(".form-control").TextContent);
    }
}
