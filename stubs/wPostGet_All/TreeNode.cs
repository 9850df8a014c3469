// Stand-in for the maker's library wPostGet_All, which can't be had: a node of the TreeView.
using AmiLite.Enums;
using Microsoft.AspNetCore.Components.Web;
using static AmiLite.HtmlOptions;

namespace wPostGet_All;

public class TreeNode<T> where T : TreeNode<T>
{
    public int Id { get; set; }
    public T? Parent { get; set; }
    public List<T> Children { get; set; } = new();

    public bool IsLeaf => Children == null || Children.Count == 0;
    public bool IsSelected { get; set; }
    public bool HideAllChildren { get; set; }
    public bool IsGroup { get; set; }
    public bool IsSeparator { get; set; }
    public bool IsTotal { get; set; }
    public bool NoArrowOnGroupNodes { get; set; }
    public bool IsNotCheckable { get; set; }
    public bool IsNotEditable { get; set; }
    public CheckingState CheckState { get; set; }
    public WebColor BackColor { get; set; }
    public WebColor ForeColor { get; set; }
    public TextStyle Style { get; set; }
    public float PaddingLeft { get; set; }

    /// <summary>Set by the TreeView: a click on the row, and on its caret.</summary>
    public Func<MouseEventArgs, Task> UnselectAction { get; set; } = e => Task.CompletedTask;
    public Func<MouseEventArgs, Task> HideAction { get; set; } = e => Task.CompletedTask;

    /// <summary>The parent, its parent and so on up to the root.</summary>
    public IEnumerable<T> Parents()
    {
        for (var node = Parent; node != null; node = node.Parent)
            yield return node;
    }

    /// <summary>This node and every node below it, parents before their children.</summary>
    public List<T> NodeWithChildren()
    {
        var nodes = new List<T> { (T)this };
        foreach (var child in Children ?? new List<T>())
            nodes.AddRange(child.NodeWithChildren());
        return nodes;
    }
}
