/*
 * Holds the settings of one tree column: the bindable controls drawn in its cells, the header
 * text, alignment, CSS styles, sizing and sort state. The width properties turn stored pixel
 * integers into CSS values and use a keyword when the number is zero or negative.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components.Web;
using wPostGet_All;
using static AmiLite.HtmlOptions;

namespace velmeTia.TreeView;

public class TreeColumn<T> where T : TreeNode<T>
{
    public string? TooltipText;
    public string? Headerstyle;
    public string? Bodystyle;
    public bool Sortable;

    /// <summary>
    /// Example: width 120 gives "120px"; width 0 gives "auto".
    /// </summary>
    public string Width => width > 0 ? width + "px" : "auto";
    public float Padding = 0.5f;
    public bool Empty;
    public bool Disabled;
    public bool IsVisible = true;
    public int SortOrder = -1;
    /// <summary>
    /// The default is a no-op, so the action can be invoked without a null check.
    /// </summary>
    public Action<MouseEventArgs> SortAction = e => { };

    public string MinColumnWidth => minColumnWidth > 0 ? minColumnWidth + "px" : "auto";

    /// <summary>
    /// Unlike the other two, an unset maximum falls back to "fit-content".
    /// </summary>
    public string MaxColumnWidth => maxColumnWidth > 0 ? maxColumnWidth + "px" : "fit-content";

    public List<BindableControl<T>> Controls;

    public string Header;

    public int minColumnWidth;
    public int Id;

    public int width;
    public int maxColumnWidth;

    public TextAlign TextAlign;
    public VerticalAlign VerticalAlign;

    public object InternalValue;

    public TreeColumn(int id)
    {
        Id = id;
    }

    public TreeColumn(List<BindableControl<T>> controls, int id) : this(id)
    {
        Controls = controls;
    }

    public TreeColumn(List<BindableControl<T>> controls, TextAlign textAlign, VerticalAlign verticalAlign, string style, string header, int id, bool sharedStyle = false) : this(id)
    {
        Controls = controls;
        TextAlign = textAlign;
        VerticalAlign = verticalAlign;
        // The header gets the style only when there is header text.
        if (!string.IsNullOrEmpty(header))
        {
            Headerstyle = style;
        }
        // The body gets the style when the header is empty or sharedStyle is set. With header
        // "Name" and sharedStyle false, only the header is styled. The single | evaluates both
        // sides but gives the same result as ||.
        if (string.IsNullOrEmpty(header) | sharedStyle )
        {
            Bodystyle = style;
        }
        Header = header;
    }
    
    public override string ToString()
    {
        // Header can be null for columns built with the shorter constructors.
        return Header;
    }
}
