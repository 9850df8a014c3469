/*
 * Renders the Grid component with bUnit and checks its column titles, alignment, widths, sort
 * icons, search box, page selector and row clicks. The sort, search and page callbacks and the row
 * callback all write to one list, so a single assertion checks their values and their order. A
 * second test follows the sort icons through repeated clicks, and a third expects rendering to
 * fail when the search bar is asked for without the required callbacks.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using velmeTia.Grid;
using Xunit;
using static AmiLite.HtmlOptions;

namespace velmeTia.Tests;

public class GridTests : BunitContext
{
    [Fact]
    public void Grid_renders_titles_sorts_searches_pages_and_reports_row_clicks()
    {
        var seen = new List<string>();
        // The alignment list covers only the first title, so the second column falls back to
        // text-start. Only the first column gets a width, 25%.
        var header = new Grid.Grid.TableHeader(new List<string> { "Ville", "Code" }, new List<TextAlign> { TextAlign.center }) { ListWidth = new List<WebWidth> { WebWidth.W25 } };
        var cut = Render<Grid.Grid>(ps => ps
            .Add(p => p.header, header)
            .Add(p => p.SearchBar, true)
            .Add(p => p.SortEvent, s => seen.Add($"sort {s.Id} {s.Up1down2}"))
            .Add(p => p.InputEvent, s => seen.Add("search " + s))
            .Add(p => p.SelectEvent, n => seen.Add("page " + n))
            .Add(p => p.ChildContent, b =>
            {
                b.OpenComponent<Grid_Row>(0);
                b.AddAttribute(1, "EventCallBack", EventCallback.Factory.Create(this, () => seen.Add("row")));
                b.AddAttribute(2, "ChildContent", (RenderFragment)(c =>
                {
                    c.OpenComponent<Grid_Row_Cell>(3);
                    c.AddAttribute(4, "ChildContent", (RenderFragment)(t => t.AddContent(5, "Brest")));
                    c.CloseComponent();
                }));
                b.CloseComponent();
            }));

        var titles = cut.FindAll("th");
        Assert.Equal(new[] { "Ville", "Code" }, titles.Select(t => t.TextContent.Trim()));
        Assert.Contains("text-center", titles[0].ClassName);
        Assert.Contains("width: 25%", titles[0].GetAttribute("style"));
        Assert.Contains("text-start", titles[1].ClassName);

        // A first click on column 1 reports sort id 1 with direction 1 and highlights its up
        // arrow.
        titles[1].Click();
        Assert.Contains("selected", cut.FindAll("th")[1].QuerySelector(".fa-sort-up")!.ClassName);
        cut.Find("input[type=search]").Input("bre");
        // The page size selected in the dropdown is reported as a number, here 25.
        cut.Find("select").Change("25");
        cut.Find("td").Click();
        Assert.Equal(new[] { "sort 1 1", "search bre", "page 25", "row" }, seen);
    }

    [Fact]
    public void Grid_sort_cycles_up_then_down_and_resets_the_other_columns()
    {
        var sorts = new List<(int, int)>();
        var cut = Render<Grid.Grid>(ps => ps
            .Add(p => p.header, new Grid.Grid.TableHeader(new List<string> { "A", "B" }))
            .Add(p => p.SortEvent, s => sorts.Add((s.Id, s.Up1down2))));
        // Each column has an up icon and a down icon, in that order. The string marks the selected
        // icons with 1, so four digits describe two columns.
        string Icons() => string.Join(" ", cut.FindAll("i.sort-items").Select(i => i.ClassList.Contains("selected") ? "1" : "0"));

        cut.FindAll("th")[0].Click();
        Assert.Equal("1 0 0 0", Icons());
        cut.FindAll("th")[0].Click();
        Assert.Equal("0 1 0 0", Icons());
        cut.FindAll("th")[0].Click();
        Assert.Equal("1 0 0 0", Icons());
        cut.FindAll("th")[1].Click();
        Assert.Equal("0 0 1 0", Icons());
        // Clicks on the same column alternate between up (1) and down (2). Clicking another column
        // clears the first one and starts the new column at up.
        Assert.Equal(new[] { (0, 1), (0, 2), (0, 1), (1, 1) }, sorts);
    }

    [Fact]
    public void Grid_SearchBar_without_its_callbacks_throws()
    {
        // With SearchBar on and only InputEvent given, rendering throws an exception whose message
        // mentions recherche.
        var error = Assert.ThrowsAny<Exception>(() => Render<Grid.Grid>(ps => ps
            .Add(p => p.SearchBar, true)
            .Add(p => p.InputEvent, s => { })));
        Assert.Contains("recherche", error.Message);
    }
}
