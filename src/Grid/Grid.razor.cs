/*
 * Renders a Bootstrap-styled HTML table. Its header row is built from a TableHeader, and its body
 * is the caller's ChildContent, which can hold Grid_Row and Grid_Row_Cell components. An optional
 * bar above the table holds a hidden page-size select and a search box; these only raise
 * SelectEvent and InputEvent, and the grid does no paging or filtering itself. When SortEvent is
 * bound, each header cell becomes clickable and reports the new direction through SelectParams,
 * and a per-column state array decides which arrow is highlighted. The table-type classes and that
 * array are set up once, at initialization.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AmiCommun;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using static AmiLite.HtmlOptions;

namespace velmeTia.Grid
{
    public class Grid : ComponentBase
    {
        /// <summary>
        /// Sort state for each header column: 0 unsorted, 1 up, 2 down, as the arrow classes read
        /// it. It is created only when SortEvent has a delegate, with one slot per title, and only
        /// the sortable header branch reads it.
        /// </summary>
        private int[] NotSelected0Up1Down2;

        [Parameter]
        public WebColor TheadBackground { get; set; } = WebColor.Dark;

        [Parameter]
        public TableHeader header { get; set; }

        [Parameter]
        public int Padding { get; set; }

        [Parameter]
        public Table_Type Type { get; set; } = Table_Type.Default;

        [Parameter]
        public bool SearchBar { get; set; } = false;

        [Parameter]
        public bool Scrollable { get; set; } = false;

        [Parameter]
        public bool FixedHead { get; set; } = false;

        [Parameter]
        public bool Centered { get; set; } = false;

        [Parameter]
        public TextAlign TextAlignment { get; set; }

        [Parameter]
        public WebColor TheadTextColor { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback<SelectParams> SortEvent { get; set; }

        [Parameter]
        public EventCallback<int> SelectEvent { get; set; }

        [Parameter]
        public EventCallback<string> InputEvent { get; set; }

        [Parameter]
        public string CustomStyle { get; set; } = null;

        /// <summary>
        /// Page size shown as the select's value. The grid only reads it, so a new size must come
        /// back from the parent through this parameter.
        /// </summary>
        [Parameter]
        public int numberSelected { get; set; }

        /// <summary>
        /// Bootstrap class or classes for Type, filled once in OnInitializedAsync. Default, or any
        /// value the switch does not list, leaves it empty.
        /// </summary>
        private string tableType = String.Empty;

        protected override async Task OnInitializedAsync()
        {
            if (SearchBar)
            {
                // With the search bar shown, all three callbacks are required: leaving any one of
                // SortEvent, SelectEvent or InputEvent unbound makes initialization throw.
                if (!SortEvent.HasDelegate || !SelectEvent.HasDelegate || !InputEvent.HasDelegate)
                {
                    throw new Exception("Il faut renseigner des fonctions à exécuter pour les événements de tri/de sélection et de recherche");
                }
            }
            // Runs only on initialization, so a Type the parent changes later does not change the
            // table classes.
            switch (Type)
            {
                case Table_Type.Striped:
                    tableType = "table-striped";
                    break;
                case Table_Type.Hoverable:
                    tableType = "table-hover";
                    break;
                case Table_Type.Bordered:
                    tableType = "table-bordered";
                    break;
                case Table_Type.StripedBordered:
                    tableType = "table-striped table-bordered";
                    break;
                case Table_Type.StripedHoverable:
                    tableType = "table-striped table-hover";
                    break;
                case Table_Type.Borderless:
                    tableType = "table-borderless";
                    break;

                default:
                    break;
            }

            if (SortEvent.HasDelegate)
            {
                // One slot per title, all starting at 0 (unsorted). header must be set whenever
                // SortEvent is bound, because its titles give the count.
                NotSelected0Up1Down2 = new int[header.ListTitles.Count];
            }
        }

        /// <summary>
        /// Moves the clicked column to its next direction and resets every other column to 0, so at
        /// most one column has a highlighted arrow. A column at 1 goes to 2, and a column at 0 or 2
        /// goes to 1: clicking an unsorted column gives up, a second click gives down, and a third
        /// gives up again.
        /// </summary>
        public void ChangeIcon(int index)
        {
            if (NotSelected0Up1Down2[index] == 1)
            {
                for (int i = 0; i < NotSelected0Up1Down2.Length; i++)
                {
                    NotSelected0Up1Down2[i] = 0;
                }
                NotSelected0Up1Down2[index] = 2;
            }
            else
            {
                for (int i = 0; i < NotSelected0Up1Down2.Length; i++)
                {
                    NotSelected0Up1Down2[i] = 0;
                }
                NotSelected0Up1Down2[index] = 1;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (SearchBar)
            {
                // Search bar row, emitted only when SearchBar is true. Its sequence numbers 0 to
                // 39 stay apart from the table's 40 onward, so the renderer's diff can match
                // elements between renders.
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "row mb-3");

                builder.OpenElement(2, "div");
                // The invisible class hides the page-size block but keeps its half of the row, so
                // the search box stays on the right.
                builder.AddAttribute(3, "class", "col-md-6 invisible");
                builder.OpenElement(4, "label");
                builder.AddMarkupContent(5, "\r\n            Afficher&nbsp;\r\n            ");
                builder.OpenElement(6, "select");
                builder.AddAttribute(7, "name", "tableSelect");
                builder.AddAttribute(8, "value", numberSelected);
                // The option value arrives as a string and is parsed to int; the select offers
                // only 10, 25, 50 and 100.
                builder.AddAttribute(9, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SelectEvent.InvokeAsync(int.Parse(e.Value.ToString()))));
                builder.AddAttribute(10, "class", "d-inline form-control form-control-sm");
                builder.AddAttribute(11, "style", "width:auto;");
                builder.OpenElement(12, "option");
                builder.AddAttribute(13, "value", "10");
                builder.AddContent(14, "10");
                builder.CloseElement();
                builder.AddMarkupContent(15, "\r\n               ");
                builder.OpenElement(16, "option");
                builder.AddAttribute(17, "value", "25");
                builder.AddContent(18, "25");
                builder.CloseElement();
                builder.AddMarkupContent(19, "\r\n               ");
                builder.OpenElement(20, "option");
                builder.AddAttribute(21, "value", "50");
                builder.AddContent(22, "50");
                builder.CloseElement();
                builder.AddMarkupContent(23, "\r\n               ");
                builder.OpenElement(24, "option");
                builder.AddAttribute(25, "value", "100");
                builder.AddContent(26, "100");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(27, "&nbsp;éléments\r\n         ");
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(28, "\r\n      ");

                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "col-md-6 text-end");
                builder.OpenElement(31, "label");
                builder.AddAttribute(32, "class", "searchbar");
                builder.AddMarkupContent(33, "\r\n            Rechercher&nbsp;\r\n            ");
                builder.OpenElement(34, "input");
                // Raises InputEvent on every keystroke with the raw box text; no filtering happens
                // in the grid.
                builder.AddAttribute(35, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => InputEvent.InvokeAsync(e.Value.ToString())));
                builder.AddAttribute(36, "type", "search");
                builder.AddAttribute(37, "class", "form-control form-control-sm");
                builder.CloseElement();
                builder.AddMarkupContent(38, "\r\n            ");
                builder.AddMarkupContent(39, "<span class=\"elem-from-group-search-icon icon-sm-responsive\"><i class=\"fa fa-search\"></i></span>");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "table-responsive grid " + (Scrollable ? "table-scroll" : ""));
            builder.AddAttribute(42, "style", CustomStyle);
            builder.OpenElement(43, "table");
            // Joins the type classes with the centered and fixed-head flags; a flag that is off
            // leaves an empty segment between spaces.
            builder.AddAttribute(44, "class", "table table-sm m-0 p-0 " + tableType + " " + (Centered ? "table-centered" : "") + " " + (FixedHead ? "header-fixed" : ""));

            if (header != null)
            {
                builder.OpenElement(45, "thead");
                // Sticky positioning keeps the header at the top of the scrolling wrapper, and
                // z-index 2 keeps it above body cells that pass under it.
                builder.AddAttribute(46, "style", "position: -webkit-sticky; position: sticky; top: 0; z-index: 2;");
                builder.AddAttribute(47, "class", BootstrapColor("table", TheadBackground));
                builder.OpenElement(48, "tr");
                builder.AddAttribute(49, "class", BootstrapColor("table", TheadBackground));

                for (int i = 0; i < header.ListTitles.Count; i++)
                {
                    // Copy of i for the click lambda. The for-loop variable is shared across
                    // iterations, so capturing i directly would make every header report the final
                    // count instead of its own column.
                    int index = i;
                    // Per-column alignment falls back to the grid's TextAlignment when
                    // ListAlignments has fewer entries than there are titles. For example, 2
                    // alignments with 4 titles give columns 2 and 3 the grid default.
                    string alignment = header.ListAlignments.Count <= i
                        ? TextAlignment.GetDescription()
                        : header.ListAlignments[i].GetDescription();
                    // With FixedHead every column gets an equal share: 3 titles give 33.33...%.
                    // The comma is replaced because some cultures format the decimal with a comma,
                    // which CSS does not accept. Without FixedHead, ListWidth supplies the width
                    // through BtWidth, or auto once it runs short.
                    string width = FixedHead
                        ? (100d / header.ListTitles.Count).ToString().Replace(',', '.') + "%"
                        : header.ListWidth.Count <= i ? "auto" : BtWidth(header.ListWidth[i]);
                    string cellStyle = "position: -webkit-sticky; position: sticky; top: 0; z-index: 2; width: " + width + ";";

                    // Sortable and plain headers use separate sequence ranges, 50 to 64 and 65 to
                    // 69, so the diff does not match one kind against the other.
                    if (SortEvent.HasDelegate)
                    {
                        builder.OpenElement(50, "th");
                        builder.AddAttribute(51, "class", "border-bottom p-" + Padding.ToString() + " cursor-pointer sorting " + BootstrapColor("text", TheadTextColor) + " " + alignment);
                        builder.AddAttribute(52, "style", cellStyle);
                        builder.AddAttribute(53, "scope", "col");
                        builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e =>
                        {
                            // The current state is read before ChangeIcon updates it. SelectParams
                            // turns it into the new direction, so the parent receives the same
                            // value the arrows show after this click.
                            SortEvent.InvokeAsync(new SelectParams(index, NotSelected0Up1Down2[index]));
                            ChangeIcon(index);
                        }));
                        builder.OpenElement(55, "span");
                        builder.AddAttribute(56, "class", "btn-group w-100 " + (Centered ? "justify-content-center" : ""));
                        // Titles are cast to MarkupString, so they render as HTML rather than as
                        // escaped text.
                        builder.AddContent(57, (MarkupString)header.ListTitles[i]);
                        builder.AddMarkupContent(58, "\r\n                              ");
                        builder.OpenElement(59, "i");
                        // The up arrow is highlighted for state 1 and the down arrow for state 2;
                        // state 0 leaves both as notSelected.
                        builder.AddAttribute(60, "class", "fas fa-sort-up sort-items " + (NotSelected0Up1Down2[index] == 1 ? "selected" : "notSelected"));
                        builder.CloseElement();
                        builder.AddMarkupContent(61, "\r\n                              ");
                        builder.OpenElement(62, "i");
                        builder.AddAttribute(63, "id", "down");
                        builder.AddAttribute(64, "class", "fas fa-sort-down sort-items " + (NotSelected0Up1Down2[index] == 2 ? "selected" : "notSelected"));
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.OpenElement(65, "th");
                        builder.AddAttribute(66, "class", "border-bottom p-" + Padding.ToString() + " sorting " + BootstrapColor("text", TheadTextColor) + " " + alignment);
                        builder.AddAttribute(67, "style", cellStyle);
                        builder.AddAttribute(68, "scope", "col");
                        builder.AddContent(69, (MarkupString)header.ListTitles[i]);
                        builder.CloseElement();
                    }
                }

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(70, "tbody");
            // With FixedHead the body gets a small top margin below the fixed header.
            builder.AddAttribute(71, "style", FixedHead ? "margin-top: 0.4rem;" : "");
            // Rows come entirely from ChildContent; the grid passes no data, sort order or page
            // size to them.
            builder.AddContent(72, ChildContent);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Column definitions read by the header loop. The titles set the column count, while
        /// alignments and widths are matched by index and may be shorter. Each constructor that
        /// takes titles creates the lists it is not given as empty ones, because the render reads
        /// their Count; the parameterless constructor leaves all three lists null.
        /// </summary>
        public class TableHeader
        {
            public List<string> ListTitles { get; set; }
            public List<TextAlign> ListAlignments { get; set; }
            public List<WebWidth> ListWidth { get; set; }

            public TableHeader() { }

            public TableHeader(List<string> titles, List<WebWidth> widths)
            {
                ListTitles = titles;
                ListWidth = widths;
                ListAlignments = new List<TextAlign>();
            }

            public TableHeader(List<string> titles, List<TextAlign> alignments)
            {
                ListTitles = titles;
                ListAlignments = alignments;
                ListWidth = new List<WebWidth>();
            }

            public TableHeader(List<string> titles)
            {
                ListTitles = titles;
                ListWidth = new List<WebWidth>();
                ListAlignments = new List<TextAlign>();
            }


        }

        /// <summary>
        /// Payload of SortEvent: Id is the column index, and Up1down2 is the direction after the
        /// click.
        /// </summary>
        public class SelectParams
        {
            public int Id { get; set; }
            public int Up1down2 { get; set; }
            public SelectParams() { }
            /// <summary>
            /// Maps the current state to the next one in the same way as ChangeIcon: 0 gives 1, 1
            /// gives 2, and 2 gives 1.
            /// </summary>
            public SelectParams(int id, int up1down2)
            {
                Id = id;
                if (up1down2 == 2)
                {
                    Up1down2 = 1;
                }
                else
                {
                    Up1down2 = up1down2 + 1;
                }

            }
        }

        /// <summary>
        /// Default is not the first member, so Striped is the enum's zero value and Default is set
        /// explicitly as Type's initial value. Default maps to no extra class.
        /// </summary>
        public enum Table_Type
        {
            Striped, Hoverable, Default, Bordered, Borderless, StripedBordered, StripedHoverable
        }
    }
}
