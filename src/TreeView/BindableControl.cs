using Microsoft.AspNetCore.Components.Web;
using wPostGet_All;

namespace velmeTia.TreeView;

/// <summary>
/// A control drawn in a TreeColumn's cells. The base reads and writes the node's property named
/// DataPropertyName; ColAndIndex is the id it was given, which names the cell's span.
/// </summary>
public abstract class BindableControl<T> where T : TreeNode<T>
{
    public string? DataPropertyName;
    public string ColAndIndex;
    public bool EditEnabled = true;
    public string? ControlClass;

    /// <summary>The TreeView that draws this control; it sets it.</summary>
    public TreeView<T>? Parent;

    /// <summary>Raised by a control when it changes a node's value; the TreeView listens.</summary>
    public EventHandler<NodeEventArgs<T>>? ValuePushed;

    protected BindableControl(string id)
    {
        ColAndIndex = id;
    }

    protected BindableControl(string? dataPropertyName, string id) : this(id)
    {
        DataPropertyName = dataPropertyName;
    }

    public virtual object? GetValue(T node)
    {
        return DataPropertyName == null ? null : typeof(T).GetProperty(DataPropertyName)?.GetValue(node);
    }

    public virtual void SetValue(T node, object value)
    {
        if (DataPropertyName != null)
        {
            typeof(T).GetProperty(DataPropertyName)?.SetValue(node, value);
            ValuePushed?.Invoke(this, new NodeEventArgs<T>(node, value));
        }
    }

    public virtual void MouseDown(NodeEventArgs<T> args)
    {
    }

    public virtual void KeyDown(KeyboardEventArgs args)
    {
    }
}

public class NodeEventArgs<T> : EventArgs where T : TreeNode<T>
{
    public T Node { get; }
    public object Value { get; set; }
    public bool UncheckAllExceptThis { get; }

    /// <summary>The TreeView passes no click, so this is a plain left click.</summary>
    public MouseEventArgs MouseArgs { get; } = new MouseEventArgs();

    public NodeEventArgs(T node, object value, bool uncheckAllExceptThis = false)
    {
        Node = node;
        Value = value;
        UncheckAllExceptThis = uncheckAllExceptThis;
    }
}
