/*
 * Renders one td of a Grid row. It sets padding, background, text color and alignment classes,
 * rowspan and colspan, and a title that browsers show as a tooltip.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using AmiCommun;
using static AmiLite.HtmlOptions;

namespace velmeTia.Grid
{
    public class Grid_Row_Cell : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public WebColor BGColor { get; set; }

        [Parameter]
        public WebColor textColor { get; set; } = WebColor.None;
        [Parameter]
        public TextAlign TextAlignment { get; set; }

        [Parameter]
        public int Padding { get; set; }

        [Parameter]
        public int Rows { get; set; } = 1;

        [Parameter]
        public int Cols { get; set; } = 1;

        [Parameter]
        public string CustomClass { get; set; }

        [Parameter]
        public string Title { get; set; } = "";

        [Parameter]
        public int NumberInRow { get; set; } = 1;

        [Parameter]
        public bool FixedHead { get; set; } = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // With FixedHead, the width matches the Grid header widths only when NumberInRow
            // equals the header's column count; 4 gives 25%. Replacing the comma keeps the decimal
            // separator valid CSS under comma cultures. Without FixedHead the width is auto.
            string width = FixedHead ? (100d / NumberInRow).ToString().Replace(',', '.') + "%" : "auto";
            string colors = $"{BootstrapColor("table", BGColor)} {BootstrapColor("text", textColor)} {TextAlignment.GetDescription()}";

            builder.OpenElement(0, "td");
            builder.AddAttribute(1, "style", "width: " + width);
            builder.AddAttribute(2, "class", "p-" + Padding.ToString() + " " + colors + " " + CustomClass);
            // Rows and Cols default to 1, the HTML default span, so a cell without them covers a
            // single row and column.
            builder.AddAttribute(3, "rowspan", Rows);
            builder.AddAttribute(4, "colspan", Cols);
            builder.AddAttribute(5, "title", Title);
            builder.AddContent(6, ChildContent);
            builder.CloseElement();
        }
    }
}
