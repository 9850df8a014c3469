/*
 * Supplies cell markup for leaf nodes only, and non-leaf nodes get an empty string. When Icon is
 * set, the markup is a fixed icon with a Bootstrap text-color class; otherwise it is whatever the
 * base control returns for the node.
 */
using wPostGet_All;
using static AmiLite.HtmlOptions;

namespace velmeTia.TreeView;

public class IconControl<T> : BindableControl<T> where T : TreeNode<T>
{
    public string? Icon;
    public WebColor Color;
    
    public IconControl( string? icon, WebColor color, string id) : base(id)
    {
        Icon = icon;
        Color = color;
    }
    
    /// <summary>
    /// This constructor leaves Icon null, so GetValue falls back to the base value.
    /// </summary>
    public IconControl(string? dataPropertyName, string id) : base(dataPropertyName, id)
    {
    }
    
    public override object GetValue(T node)
    {
        if (!node.IsLeaf)
        {
            return string.Empty;
        }
        else if (!string.IsNullOrWhiteSpace(Icon))
        {
            return $"<i class=\"cursor-pointer {Color.BootstrapColor("text")} {Icon}\"></i>";                
        }
        else
        {
            return base.GetValue(node);
        }
    }
}
