/*
 * Tests TreeView<Node> through a checkbox column built from one CheckBoxControl with id "c0" over
 * a root with two children, a and b. Cells are found by ids of the form node id, underscore,
 * control id. The box field is mutable: tests change its flags after rendering, and the next click
 * uses them. One test replaces the box entirely. JSInterop runs in loose mode, so JavaScript calls
 * such as changeInnerHTML, selectOrUnselectTreeNode and hideOrShowTreeNodes succeed without setup
 * and are recorded for assertions.
 */
using AmiLite.Enums;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using velmeTia.TreeView;
using wPostGet_All;
using Xunit;
using static AmiLite.HtmlOptions;

namespace velmeTia.Tests;

public class TreeViewTests : BunitContext
{
    /// <summary>
    /// Adds only Name, which IconControl reads when given a property name.
    /// </summary>
    public class Node : TreeNode<Node>
    {
        public string? Name { get; set; }
    }

    readonly Node root = new() { Id = 1, Name = "racine" };
    readonly Node a = new() { Id = 2, Name = "a" };
    readonly Node b = new() { Id = 3, Name = "b" };
    /// <summary>
    /// Not readonly because one test swaps in a new control between renders.
    /// </summary>
    CheckBoxControl<Node> box = new("c0");

    public TreeViewTests()
    {
        // Loose mode returns default results for unplanned JavaScript calls instead of throwing.
        JSInterop.Mode = JSRuntimeMode.Loose;
        root.Children = new() { a, b };
        // Links are set in both directions by hand: Children on the root and Parent on each child.
        a.Parent = b.Parent = root;
    }

    IRenderedComponent<TreeView<Node>> RenderTree(bool shouldRender = true, params TreeColumn<Node>[] more)
    {
        // A single sortable column holding the box, headed "Choix". Extra columns from callers are
        // added after it.
        var columns = new List<TreeColumn<Node>> { new(new List<BindableControl<Node>> { box }, TextAlign.left, VerticalAlign.middle, "", "Choix", 0) { Sortable = true } };
        columns.AddRange(more);
        return Render<TreeView<Node>>(ps => ps
            .Add(p => p.Id, "arbre")
            .Add(p => p.shouldRender, shouldRender)
            .Add(p => p.RootNodes, new List<Node> { root })
            .Add(p => p.Columns, columns));
    }

    /// <summary>
    /// An attribute selector is used because the ids start with a digit, which a plain #id selector
    /// would not accept unescaped.
    /// </summary>
    static void ClickBox(IRenderedComponent<TreeView<Node>> cut, Node node) => cut.Find($"[id='{node.Id}_c0']").Click();

    [Fact]
    public void TreeView_checks_a_child_and_its_parent_follows()
    {
        var cut = RenderTree();
        Assert.Equal(3, cut.FindAll("tbody tr").Count);
        Assert.Equal("0", cut.Find("[id='2_c0']").GetAttribute("tabindex"));
        // With the box's default flags the parent follows its children. One checked child makes
        // the root Unknown with a minus icon, two make it Check, and none make it None.
        ClickBox(cut, a);
        Assert.Equal((CheckingState.Check, CheckingState.Unknown), (a.CheckState, root.CheckState));
        Assert.Contains("fa-check-square", cut.Find("[id='2_c0']").InnerHtml);
        Assert.Contains("fa-minus-square", cut.Find("[id='1_c0']").InnerHtml);
        ClickBox(cut, b);
        Assert.Equal(CheckingState.Check, root.CheckState);
        ClickBox(cut, a);
        ClickBox(cut, b);
        Assert.Equal(CheckingState.None, root.CheckState);

        // The sort icons swap their last class between selected and notSelected when clicked.
        Assert.Contains("notSelected", cut.Find("i.fa-sort-up").ClassName);
        cut.Find("i.fa-sort-up").Click();
        Assert.Equal(("selected", "notSelected"), (cut.Find("i.fa-sort-up").ClassList[^1], cut.Find("i.fa-sort-down").ClassList[^1]));
        cut.Find("i.fa-sort-down").Click();
        Assert.Equal(("notSelected", "selected"), (cut.Find("i.fa-sort-up").ClassList[^1], cut.Find("i.fa-sort-down").ClassList[^1]));
    }

    [Fact]
    public void TreeView_check_box_rules()
    {
        // With CheckChildrenWithParent, a parent's click sets its children.
        box.CheckChildrenWithParent = true;
        var cut = RenderTree();
        ClickBox(cut, root);
        Assert.Equal((CheckingState.Check, CheckingState.Check), (a.CheckState, b.CheckState));

        // ThreeState cycles None, Check, Unknown, None.
        box.CheckChildrenWithParent = false;
        box.CheckParentWithAllChildren = false;
        box.ThreeState = true;
        // Flags set after rendering take effect on the next click without a re-render.
        a.CheckState = CheckingState.None;
        var states = new List<CheckingState>();
        for (int i = 0; i < 3; i++) { ClickBox(cut, a); states.Add(a.CheckState); }
        Assert.Equal(new[] { CheckingState.Check, CheckingState.Unknown, CheckingState.None }, states);

        // A mixed node is locked when only the parent follows its children.
        box.CheckParentWithAllChildren = true;
        root.CheckState = CheckingState.Unknown;
        // With the parent following its children, clicking a mixed root leaves it Unknown.
        ClickBox(cut, root);
        Assert.Equal(CheckingState.Unknown, root.CheckState);

        // A listener answering false locks the node.
        box.IsEditEnabledValueNeeded += (s, e) => e.Value = e.Node != b;
        // b was left checked by the first step, so staying Check shows the click was ignored. a
        // stays None, and a click on a still works.
        ClickBox(cut, b);
        Assert.Equal(CheckingState.Check, b.CheckState);
        Assert.Equal(CheckingState.None, a.CheckState);
        ClickBox(cut, a);
        Assert.Equal(CheckingState.Check, a.CheckState);
    }

    [Fact]
    public void TreeView_check_box_rules_while_parents_follow_their_children()
    {
        // A total is left out of its parent's state.
        var total = new Node { Id = 5, IsTotal = true, Parent = root };
        root.Children.Add(total);
        var cut = RenderTree();
        ClickBox(cut, a);
        ClickBox(cut, b);
        Assert.Equal(CheckingState.Check, root.CheckState);

        // A mixed leaf cycles back to unchecked under ThreeState.
        box.ThreeState = true;
        // a starts checked. Under ThreeState it goes to Unknown, which makes the root Unknown, and
        // then to None while the root stays Unknown.
        ClickBox(cut, a);
        Assert.Equal((CheckingState.Unknown, CheckingState.Unknown), (a.CheckState, root.CheckState));
        ClickBox(cut, a);
        Assert.Equal((CheckingState.None, CheckingState.Unknown), (a.CheckState, root.CheckState));

        // Only the clicked box unchecks the others, not the parent that follows it.
        box.CheckOnlyOneAtATime = true;
        ClickBox(cut, a);
        // b is cleared, and the root is left at Unknown rather than being reset.
        Assert.Equal((CheckingState.Check, CheckingState.None, CheckingState.Unknown), (a.CheckState, b.CheckState, root.CheckState));
    }

    [Fact]
    public void TreeView_listens_to_its_controls_once_from_the_start()
    {
        box.CheckOnlyOneAtATime = true;
        box.CheckParentWithAllChildren = false;
        a.CheckState = CheckingState.Check;
        b.IsSelected = true;
        // With shouldRender false, the cell updates go through changeInnerHTML instead of a
        // re-render. b starts selected, so Space on its cell toggles b and clears a.
        var cut = RenderTree(shouldRender: false);
        cut.Find("[id='3_c0']").KeyDown(new KeyboardEventArgs { Code = "Space" });
        Assert.Equal((CheckingState.None, CheckingState.Check), (a.CheckState, b.CheckState));

        ClickBox(cut, b);
        ClickBox(cut, b);
        // The key press and two clicks on b give exactly three calls for its cell, one per event.
        // This shows the handler is attached only once.
        Assert.Equal(3, JSInterop.Invocations.Count(i => i.Identifier == "changeInnerHTML" && ((string[])i.Arguments[0]!)[0] == "3_c0"));
    }

    [Fact]
    public void TreeView_CheckOnlyOneAtATime_unchecks_the_others()
    {
        box.CheckOnlyOneAtATime = true;
        box.CheckParentWithAllChildren = false;
        a.CheckState = CheckingState.Check;
        var cut = RenderTree();
        ClickBox(cut, b);
        Assert.Equal((CheckingState.None, CheckingState.Check), (a.CheckState, b.CheckState));
        Assert.DoesNotContain("fa-check-square", cut.Find("[id='2_c0']").InnerHtml);

        // A new box and a second tree. Only this tree skips rendering, so it is the one that
        // issues changeInnerHTML calls.
        box = new("c0") { CheckOnlyOneAtATime = true, CheckParentWithAllChildren = false };
        a.CheckState = CheckingState.Check;
        b.CheckState = CheckingState.None;
        var quiet = RenderTree(shouldRender: false);
        ClickBox(quiet, b);
        var calls = JSInterop.Invocations.Where(i => i.Identifier == "changeInnerHTML").Select(i => ((string[])i.Arguments[0]!)[0] + " " + i.Arguments[1]).ToList();
        // a's cell is set to the unchecked markup before b's cell is set to the checked markup.
        Assert.Equal(new[] { "2_c0 " + CheckBoxControl<Node>._uncheck, "3_c0 " + CheckBoxControl<Node>._check }, calls);
        Assert.Equal(CheckingState.None, a.CheckState);
    }

    [Fact]
    public void TreeView_row_click_selects_and_Space_toggles_the_selected_node()
    {
        var cut = RenderTree();
        cut.Find("tr[id='2']").Click();
        cut.Find("tr[id='3']").Click();
        Assert.Equal((false, true), (a.IsSelected, b.IsSelected));
        var rows = JSInterop.Invocations.Where(i => i.Identifier == "selectOrUnselectTreeNode").Select(i => (int)i.Arguments[0]!);
        // Selecting row 3 first sends row 2 again before sending 3, so the calls are 2, 2, 3.
        Assert.Equal(new[] { 2, 2, 3 }, rows);

        // Space acts on the selected node b, not on a, whose cell received the key.
        cut.Find("[id='2_c0']").KeyDown(new KeyboardEventArgs { Key = " ", Code = "Space" });
        Assert.Equal((CheckingState.None, CheckingState.Check), (a.CheckState, b.CheckState));
    }

    [Fact]
    public void TreeView_caret_hides_all_below_and_shows_the_direct_children()
    {
        var a1 = new Node { Id = 4, Parent = a };
        a.Children = new() { a1 };
        var cut = RenderTree();
        cut.Find("tr[id='1'] i.hideIcon").Click();
        cut.Find("tr[id='1'] i.hideIcon").Click();
        var calls = JSInterop.Invocations.Where(i => i.Identifier == "hideOrShowTreeNodes")
            .Select(i => $"{i.Arguments[0]} {string.Join(",", (int[])i.Arguments[1]!)} {i.Arguments[2]}").ToList();
        // The first caret click hides every descendant, the grandchild included. The second shows
        // only the direct children, 2 and 3.
        Assert.Equal(new[] { "1 2,3,4 True", "1 2,3 False" }, calls);
    }

    [Fact]
    public void IconControl_shows_its_icon_on_leaves_or_its_property()
    {
        // The first column takes an icon class and a colour, and the second takes the property
        // name "Name".
        var icon = new TreeColumn<Node>(new List<BindableControl<Node>> { new IconControl<Node>("fas fa-star", WebColor.Danger, "i1") }, 1);
        var name = new TreeColumn<Node>(new List<BindableControl<Node>> { new IconControl<Node>("Name", "i2") }, 2);
        var cut = RenderTree(true, icon, name);
        // The root has children, so both its icon cells are empty. Leaves show the coloured star
        // or their Name.
        Assert.Equal("", cut.Find("[id='1_i1']").InnerHtml);
        Assert.NotNull(cut.Find("[id='2_i1'] i.text-danger.fa-star"));
        Assert.Equal("", cut.Find("[id='1_i2']").InnerHtml);
        Assert.Equal("b", cut.Find("[id='3_i2']").InnerHtml);
    }
}
