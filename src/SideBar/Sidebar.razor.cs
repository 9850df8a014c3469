/*
 * Renders a sidebar shell as a fixed tree: an outer slide container, a nav, a menu area holding
 * the caller's ChildContent, then a footer showing the Footer text. IsOpenSideBar is the only
 * input that changes the markup's shape, through the outer div's class; the rest comes straight
 * from the parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace velmeTia.SideBar;

public class Sidebar : ComponentBase
{
    #region Parameter

    /// <summary>
    /// Element de la sidebar
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Etat de l'ouverture de la sidebar
    /// </summary>
    [Parameter]
    public bool IsOpenSideBar { get; set; } = false;

    /// <summary>
    /// Footer de la sidebar
    /// </summary>
    [Parameter]
    public string Footer { get; set; }

    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "layoutSidenav_nav");
        // The open state just swaps the animation class, so closing the sidebar keeps it in the
        // DOM with the "sidebar-slide-in-right" class.
        builder.AddAttribute(2, "class", IsOpenSideBar ? "sidebar-slide-in-left" : "sidebar-slide-in-right");

        builder.OpenElement(3, "nav");
        builder.AddAttribute(4, "class", "sidenav shadow-right sidenav-light");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "sidenav-menu");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "nav accordion");
        builder.AddAttribute(9, "id", "accordionSidenav");
        // Menu items are rendered inside the accordion div, so any collapse markup they use can
        // target the "accordionSidenav" id.
        builder.AddContent(10, ChildContent);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(11, "\r\n      ");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "sidenav-footer");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "sidenav-footer-content");
        // Footer is added as text content, so markup inside the string is shown literally rather
        // than parsed.
        builder.AddContent(16, Footer);
        builder.CloseElement();
        builder.CloseElement();

        // The two closes end the nav and then the outer container, matching the opens at the top.
        builder.CloseElement();
        builder.CloseElement();
    }
}
