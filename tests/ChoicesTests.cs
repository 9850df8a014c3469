/*
 * Renders the checkbox, radio and switch components with bUnit, clicks their elements and checks
 * what their callbacks report. Each test passes in a fresh list, and the callbacks append to it.
 * One equality assertion then checks both the reported values and the order in which they were
 * raised. Class names on the rendered icon elements confirm whether the visible state changed.
 */
using AmiLite.Enums;
using Bunit;
using Microsoft.AspNetCore.Components;
using velmeTia.Checkboxs;
using velmeTia.Radios;
using velmeTia.Switchs;
using Xunit;
using static AmiLite.HtmlOptions;

namespace velmeTia.Tests;

public class ChoicesTests : BunitContext
{
    /// <summary>
    /// Every checkbox callback writes to the same list: the check state through ToString, the bool,
    /// and the literal "click". The expected sequences therefore show which callback fires first on
    /// each click.
    /// </summary>
    IRenderedComponent<Checkbox> RenderCheckbox(List<string> seen, bool preventDefault = false, bool disabled = false)
    {
        return Render<Checkbox>(ps => ps
            .Add(p => p.PreventDefault, preventDefault)
            .Add(p => p.Disabled, disabled)
            .Add(p => p.EventCallback_CheckChange, s => seen.Add(s.ToString()))
            .Add(p => p.EventCallback_Bool, b => seen.Add(b.ToString()))
            .Add(p => p.EventCallback, () => seen.Add("click"))
            .Add(p => p.ChildContent, "Accepter"));
    }

    [Fact]
    public void Checkbox_toggles_and_raises_its_callbacks_in_order()
    {
        var seen = new List<string>();
        var cut = RenderCheckbox(seen);
        // Clicking the icon and then the label span each toggle the box. The icon class goes from
        // unchecked to checked and back.
        cut.Find("i").Click();
        Assert.Contains("fa-check-square", cut.Find("i").ClassName);
        cut.Find("span").Click();
        Assert.Contains("fa-square", cut.Find("i").ClassName);
        // Each click adds three entries, in the order CheckChange, Bool, then the plain callback.
        // The first three come from checking and the last three from unchecking.
        Assert.Equal(new[] { "Check", "True", "click", "Unchedk", "False", "click" }, seen);
    }

    [Fact]
    public void Checkbox_PreventDefault_only_reports_and_Disabled_does_nothing()
    {
        var seen = new List<string>();
        // With PreventDefault all three callbacks still fire once, but the icon keeps its
        // unchecked class.
        var prevented = RenderCheckbox(seen, preventDefault: true);
        prevented.Find("i").Click();
        Assert.DoesNotContain("fa-check-square", prevented.Find("i").ClassName);
        Assert.Equal(new[] { "Check", "True", "click" }, seen);

        seen.Clear();
        // A disabled checkbox raises none of its callbacks and shows the cursor-no class on its
        // icon.
        var disabled = RenderCheckbox(seen, disabled: true);
        disabled.Find("i").Click();
        Assert.Empty(seen);
        Assert.Contains("cursor-no", disabled.Find("i").ClassName);
    }

    [Fact]
    public void Checkbox_Bool_reports_the_new_bool()
    {
        var seen = new List<bool>();
        // Value starts as true, so one click reports the new value, false.
        var cut = Render<Checkbox_Bool>(ps => ps.Add(p => p.Value, true).Add(p => p.EventCallback, b => seen.Add(b)));
        cut.Find("i").Click();
        Assert.Equal(new[] { false }, seen);
    }

    /// <summary>
    /// SelectedId 1 starts the group on the first item. The builder adds RadioItem children with
    /// ids 1 and 2. Sequence numbers stay fixed inside the loop because they mark source positions,
    /// not loop iterations.
    /// </summary>
    IRenderedComponent<Radio> RenderRadio(List<int> changes, bool disabled)
    {
        return Render<Radio>(ps => ps
            .Add(p => p.Disabled, disabled)
            .Add(p => p.SelectedId, 1)
            .Add(p => p.OnChange, id => changes.Add(id))
            .Add(p => p.ChildContent, b =>
            {
                foreach (var id in new[] { 1, 2 })
                {
                    b.OpenComponent<RadioItem>(0);
                    b.AddAttribute(1, "Id", id);
                    b.AddAttribute(2, "ChildContent", (RenderFragment)(c => c.AddContent(3, "Choix " + id)));
                    b.CloseComponent();
                }
            }));
    }

    [Fact]
    public void Radio_selects_the_clicked_item()
    {
        var changes = new List<int>();
        var cut = RenderRadio(changes, false);
        // The second span belongs to item 2. The click reports id 2, and the two icons swap
        // between the solid and regular styles.
        cut.FindAll("span")[1].Click();
        Assert.Equal(new[] { 2 }, changes);
        Assert.Contains("fas", cut.FindAll("i")[1].ClassName);
        Assert.Contains("far", cut.FindAll("i")[0].ClassName);

        // The same list is reused on purpose: Assert.Single shows that a click on the disabled
        // group added nothing to it.
        var disabled = RenderRadio(changes, true);
        disabled.FindAll("i")[1].Click();
        Assert.Single(changes);

        // A group enabled later enables its items.
        disabled.Render(ps => ps.Add(p => p.Disabled, false));
        disabled.FindAll("i")[1].Click();
        Assert.Equal(new[] { 2, 2 }, changes);
    }

    [Fact]
    public void RadioEnum_lists_the_members_and_reports_a_click()
    {
        var changes = new List<CheckState>();
        // HideValue0 drops the value-0 member and Filters drops Indeterminate, so Check is the
        // only label left.
        var cut = Render<RadioEnum<CheckState>>(ps => ps
            .Add(p => p.HideValue0, true)
            .Add(p => p.Filters, new[] { (int)CheckState.Indeterminate })
            .Add(p => p.OnChange, v => changes.Add(v)));
        Assert.Equal(new[] { "Check" }, cut.FindAll("label").Select(l => l.TextContent));
        // Clicking the item's wrapper div reports Check. Its icon becomes a solid circle with the
        // text-light-dark class.
        cut.Find("div.mx-2").Click();
        Assert.Equal(new[] { CheckState.Check }, changes);
        Assert.Contains("fas fa-circle", cut.Find("i").ClassName);
        Assert.Contains("text-light-dark", cut.Find("i").ClassName);
        // Rendered with no parameters, the CheckingState radio lists three labels.
        Assert.Equal(3, Render<RadioEnum<CheckingState>>().FindAll("label").Count);
    }

    [Fact]
    public void Switch_flips_and_reports_unless_disabled()
    {
        var seen = new List<bool>();
        // Both the switch label and the text label flip the value, so two clicks report true, then
        // false.
        var cut = Render<Switch>(ps => ps.Add(p => p.Id, "s").Add(p => p.Color, WebColor.Success).Add(p => p.EventCallback, b => seen.Add(b)));
        Assert.Equal("checkbox", cut.Find("input").GetAttribute("type"));
        cut.Find("label.switch").Click();
        cut.Find("label.switch_label").Click();
        Assert.Equal(new[] { true, false }, seen);

        // The hidden checkbox follows Checked and Disabled set later.
        cut.Render(ps => ps.Add(p => p.Checked, true).Add(p => p.Disabled, true));
        Assert.True(cut.Find("input").HasAttribute("checked") && cut.Find("input").HasAttribute("disabled"));

        // The disabled switch reports into the same list, so a count still at 2 shows that its
        // click raised nothing.
        var disabled = Render<Switch>(ps => ps.Add(p => p.Disabled, true).Add(p => p.EventCallback, b => seen.Add(b)));
        disabled.Find("label.switch").Click();
        Assert.Equal(2, seen.Count);
    }
}
