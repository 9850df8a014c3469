/*
 * Renders the display components with bUnit and checks their classes, attributes and callbacks:
 * buttons, links, badges, alerts, animations, spinners, headers, breadcrumbs, sidebars, dialog
 * boxes, cards, list groups and navigation menus. Most tests render one component, query its
 * markup and assert on exact class strings or click counts. For class strings, both content and
 * order matter because ClassName and ClassList are compared literally. The navigation test sets up
 * the JavaScript call the menu makes and reads the bUnit navigation manager to see where a click
 * went.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using velmeTia.Breadcrumbs;
using velmeTia.Buttons;
using velmeTia.Cards;
using velmeTia.ListGroups;
using velmeTia.NavBar;
using velmeTia.SideBar;
using Xunit;
using static AmiLite.HtmlOptions;

namespace velmeTia.Tests;

public class DisplayTests : BunitContext
{
    [Fact]
    public void Button_renders_each_type_with_its_bootstrap_classes()
    {
        var clicks = 0;
        // Outline combined with Danger is expected to produce btn-outline-danger rather than
        // btn-danger, followed by the size class.
        var button = Render<Button>(ps => ps.Add(p => p.BGColor, WebColor.Danger).Add(p => p.Outline, true).Add(p => p.Size, WebSize.sm).Add(p => p.EventCallback, () => clicks++));
        Assert.Contains("btn-outline-danger btn-sm", button.Find("button").ClassName);
        button.Find("button").Click();
        Assert.Equal(1, clicks);

        // The Link type renders an anchor instead of a button. TargetOutside becomes target
        // _blank, and with no BGColor the anchor carries text-white btn-secondary.
        var link = Render<Button>(ps => ps.Add(p => p.Type, Button.Button_Type.Link).Add(p => p.Link, "/aide").Add(p => p.TargetOutside, true));
        Assert.Equal(("/aide", "_blank"), (link.Find("a").GetAttribute("href"), link.Find("a").GetAttribute("target")));
        Assert.Contains("text-white btn-secondary", link.Find("a").ClassName);
        // The Submit type is mapped onto the button's type attribute.
        Assert.Equal("submit", Render<Button>(ps => ps.Add(p => p.Type, Button.Button_Type.Submit)).Find("button").GetAttribute("type"));
        Assert.True(Render<Button>(ps => ps.Add(p => p.Disabled, true)).Find("button").HasAttribute("disabled"));
    }

    [Fact]
    public void Button_NoYes_raises_No_and_Yes()
    {
        var seen = new List<string>();
        var cut = Render<Button_NoYes>(ps => ps.Add(p => p.No, () => seen.Add("non")).Add(p => p.Yes, () => seen.Add("oui")));
        var buttons = cut.FindAll("button");
        // The first button is the pink outlined No button and the second is the light blue Yes
        // button. The clicks below depend on that order.
        Assert.Contains("btn-outline-pink", buttons[0].ClassName);
        Assert.Contains("btn-lightblue", buttons[1].ClassName);
        buttons[0].Click();
        buttons[1].Click();
        Assert.Equal(new[] { "non", "oui" }, seen);
        Assert.Equal(new[] { "Non", "Oui" }, buttons.Select(b => b.TextContent.Trim()));
    }

    [Fact]
    public void A_Badge_and_Alert_render_and_report_clicks()
    {
        var clicks = 0;
        // A renders an underlined anchor, and clicking it raises OnClick.
        Render<A>(ps => ps.Add(p => p.OnClick, () => clicks++).Add(p => p.ChildContent, "lien")).Find("a.text-decoration-underline").Click();
        var badge = Render<Badge>(ps => ps.Add(p => p.Color, WebColor.Info).Add(p => p.Callback_Onclick, () => clicks++));
        // ClassList is compared in order, so a badge with a click callback must have exactly these
        // three classes. The cursor-pointer class comes from the callback being set.
        Assert.Equal(new[] { "badge", "bg-info", "cursor-pointer" }, badge.Find("span").ClassList);
        badge.Find("span").Click();
        Assert.Equal(2, clicks);
        // A badge given a Link renders an anchor pointing at it.
        Assert.Equal("/x", Render<Badge>(ps => ps.Add(p => p.Link, "/x")).Find("a").GetAttribute("href"));

        // Dismissible adds the alert-dismissible class and a close button. A plain alert renders
        // no button at all.
        var alert = Render<Alert>(ps => ps.Add(p => p.BGColor, WebColor.Danger).Add(p => p.Dismissible, true));
        Assert.Contains("alert-danger alert-dismissible", alert.Find("div").ClassName);
        Assert.NotNull(alert.Find("button.btn-close"));
        Assert.Empty(Render<Alert>().FindAll("button"));
    }

    [Fact]
    public void Animate_and_HorizontalSpinner_set_their_classes()
    {
        // The duration goes into an inline style on the inner div, in milliseconds. Loop adds
        // animation-infinite.
        var cut = Render<Animate>(ps => ps.Add(p => p.Animation, WebAnimation.Bounce).Add(p => p.Duration, 500).Add(p => p.Loop, true));
        Assert.Equal("animation-duration:500ms", cut.Find("div div").GetAttribute("style"));
        Assert.Equal("animated bounce animation-infinite", cut.Find("div div").ClassName);
        // Without parameters the animation classes include scale-left.
        Assert.Contains("scale-left", Render<Animate>().Find("div div").ClassName);

        // The visible spinner has nine inner divs. With Visible false an element with the end
        // class is rendered instead.
        Assert.Equal(9, Render<HorizontalSpinner>().FindAll(".loader div").Count);
        Assert.NotNull(Render<HorizontalSpinner>(ps => ps.Add(p => p.Visible, false)).Find(".end"));
    }

    [Fact]
    public void Animate_keeps_its_duration_beside_another()
    {
        // Two instances with different durations each keep their own inline style. No style
        // element is emitted, so one instance's duration cannot override the other's.
        var first = Render<Animate>(ps => ps.Add(p => p.Duration, 500));
        var second = Render<Animate>(ps => ps.Add(p => p.Duration, 2000));
        Assert.Equal(("animation-duration:500ms", "animation-duration:2000ms"), (first.Find("div div").GetAttribute("style"), second.Find("div div").GetAttribute("style")));
        Assert.Empty(first.FindAll("style"));
    }

    [Fact]
    public void A_takes_the_class_and_style_given_to_it()
    {
        // Class and style reach the component as unmatched attributes. The class is appended after
        // the component's own two classes, and the style is passed through unchanged.
        var a = Render<A>(ps => ps.AddUnmatched("class", "fw-bold").AddUnmatched("style", "color:red")).Find("a");
        Assert.Equal(("cursor-pointer text-decoration-underline fw-bold", "color:red"), (a.ClassName, a.GetAttribute("style")));
    }

    [Fact]
    public void Header_is_white_only_without_a_colour()
    {
        // A header given a colour has exactly that background class. Without one it falls back to
        // bg-white alone.
        Assert.Equal(new[] { "bg-dark" }, Render<Header>(ps => ps.Add(p => p.bgColor, WebColor.Dark)).Find("header").ClassList);
        Assert.Equal(new[] { "bg-white" }, Render<Header>().Find("header").ClassList);
    }

    [Fact]
    public void Header_Breadcrumb_Sidebar_DialogBox_and_CardHeader_render()
    {
        Assert.Contains("bg-dark", Render<Header>(ps => ps.Add(p => p.bgColor, WebColor.Dark)).Find("header").ClassName);
        int? crumb = null;
        // The breadcrumb item is built by hand with the render tree builder. Its int OnClick
        // callback stores the clicked Id, so the click must report 4.
        var breadcrumb = Render<Breadcrumb>(ps => ps.Add(p => p.ChildContent, b =>
        {
            b.OpenComponent<Breadcrumb_item>(0);
            b.AddAttribute(1, "Id", 4);
            b.AddAttribute(2, "OnClick", EventCallback.Factory.Create<int>(this, id => crumb = id));
            b.CloseComponent();
        }));
        breadcrumb.Find("nav a").Click();
        Assert.Equal(4, crumb);
        // An open sidebar slides in from the left, and the default slides in from the right.
        Assert.NotNull(Render<Sidebar>(ps => ps.Add(p => p.IsOpenSideBar, true)).Find(".sidebar-slide-in-left"));
        Assert.NotNull(Render<Sidebar>().Find(".sidebar-slide-in-right"));
        Assert.NotNull(Render<DialogBox>(ps => ps.Add(p => p.Dialog_Right, true)).Find(".dialogbox.right"));

        // A string given for ChildContent is rendered as markup by bUnit, which is why a real p
        // element is found in the card body.
        var card = Render<CardHeader>(ps => ps
            .Add(p => p.Label, "Titre")
            .Add(p => p.Card_Color, WebColor.Success)
            .AddUnmatched("class", "mt-2")
            .Add(p => p.ChildContent, "<p>corps</p>"));
        // The border class comes from Card_Color, followed by the unmatched class.
        Assert.Equal("card border-success mt-2", card.Find("div").ClassName);
        Assert.Equal("Titre", card.Find(".card-header label.text-primary").TextContent);
        Assert.Equal("corps", card.Find(".card-body p").TextContent);
    }

    [Fact]
    public void ListGroup_items_report_clicks_and_arrow_keys()
    {
        var seen = new List<string>();
        // A single list item is wired to three callbacks that write to one list, so the final
        // assertion also checks their order.
        var cut = Render<ListGroup>(ps => ps.Add(p => p.Horizontal, true).Add(p => p.ChildContent, b =>
        {
            b.OpenComponent<ListGroup_Items>(0);
            b.AddAttribute(1, "OnClick", EventCallback.Factory.Create(this, () => seen.Add("click")));
            b.AddAttribute(2, "OnGoUp", EventCallback.Factory.Create(this, () => seen.Add("up")));
            b.AddAttribute(3, "OnGoDown", EventCallback.Factory.Create(this, () => seen.Add("down")));
            b.AddAttribute(4, "ChildContent", (RenderFragment)(c => c.AddContent(5, "ligne")));
            b.CloseComponent();
        }));
        Assert.Contains("horizontal", cut.Find(".list_group_content").ClassName);
        Assert.Equal("ligne", cut.Find(".list_group_item_left span").TextContent);
        cut.Find(".list_group_item_left").Click();
        // ArrowUp on the left part raises OnGoUp, and ArrowDown on the right part raises OnGoDown.
        cut.Find(".list_group_item_left").KeyDown(new KeyboardEventArgs { Key = "ArrowUp" });
        cut.Find(".list_group_item_right").KeyDown(new KeyboardEventArgs { Key = "ArrowDown" });
        Assert.Equal(new[] { "click", "up", "down" }, seen);
    }

    [Fact]
    public void NavMenu_collapses_the_navbar_then_navigates_or_raises_OnClick()
    {
        // bUnit's JavaScript interop is strict by default, so the navbarCollapse call the menu
        // makes must be set up first or it would throw.
        JSInterop.SetupVoid("navbarCollapse").SetVoidResult();
        var nav = Services.GetRequiredService<NavigationManager>();
        Render<NavMenu>(ps => ps.Add(p => p.Label, "Accueil").Add(p => p.Href, "/accueil")).Find("a").Click();
        // The bUnit navigation manager records the navigation, so its Uri ends with the clicked
        // Href.
        Assert.EndsWith("/accueil", nav.Uri);

        var clicks = 0;
        Render<NavMenuItem>(ps => ps.Add(p => p.Label, "Aide").Add(p => p.Icon, "fas fa-question").Add(p => p.OnClick, () => clicks++)).Find("a").Click();
        Assert.Equal(1, clicks);
        // A NavMenuItem with OnClick raises it without navigating, so the Uri stays where the
        // previous click left it.
        Assert.EndsWith("/accueil", nav.Uri);
        // The collapse call runs once for each of the two menu clicks.
        Assert.Equal(2, JSInterop.VerifyInvoke("navbarCollapse", 2).Count);
        Assert.NotNull(Render<NavMenuItem>(ps => ps.Add(p => p.IsLine, true)).Find(".dropdown-divider"));
    }
}
