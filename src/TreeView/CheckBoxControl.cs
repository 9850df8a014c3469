/*
 * Renders a tree node's check state as icon markup and changes that state on a left mouse click or
 * the Space key. A click or keypress asks IsEditEnabled whether the node may change, gets the next
 * state from GetNewState and passes it to SetValue. SetValue stores the state and raises
 * ValuePushed, then recurses up through the parents and, if enabled, down through the children, as
 * the public flags direct. Handlers of IsEditEnabledValueNeeded have the last word on whether an
 * otherwise editable node may toggle.
 */
using AmiCommun;
using AmiLite.Enums;
using Microsoft.AspNetCore.Components.Web;
using wPostGet_All;

namespace velmeTia.TreeView;

public class CheckBoxControl<T> : BindableControl<T> where T : TreeNode<T>
{
    public CheckBoxControl(string id) : base(id)
    {            
    }

    public static readonly string _check = "<i class=\"fas fa-check-square cursor-pointer me-1\"></i>";
    public static readonly string _uncheck = "<i class=\"far fa-square cursor-pointer me-1\"></i>";
    public static readonly string _unknown = "<i class=\"fas fa-minus-square cursor-pointer me-1\"></i>";
    
    public bool CheckParentWithAllChildren = true;
    public bool ThreeState;
    public bool CheckChildrenWithParent;
    public bool CheckOnlyOneAtATime;
    
    public event EventHandler<NodeEventArgs<T>> IsEditEnabledValueNeeded;

    /// <summary>
    /// Non-checkable nodes get an empty string, so no box is drawn; every other node gets one of
    /// the three icon strings by its CheckState.
    /// </summary>
    public override object GetValue(T node)
    {
        if (node.IsNotCheckable)
        {
            return string.Empty;
        }
        else if (node.CheckState == CheckingState.Check)
        {
            return _check;
        }
        else if (node.CheckState == CheckingState.Unknown)
        {
            return _unknown;
        }
        else
        {
            return _uncheck;
        }
    }
    
    public override void SetValue(T node, object value) => SetValue(node, value, CheckOnlyOneAtATime);

    /// <summary>
    /// Only the node that is toggled unchecks the others; the parents and children that follow it
    /// don't.
    /// </summary>
    private void SetValue(T node, object value, bool uncheckOthers)
    {
        // Callers in this class always pass a boxed CheckingState here.
        var newstate = (CheckingState)value;
        node.CheckState = newstate;
        // The event fires before any propagation, so listeners hear about this node first and then
        // get one event for each parent or child that the recursion updates.
        ValuePushed?.Invoke(this, new NodeEventArgs<T>(node, GetValue(node), uncheckOthers));
        if (CheckParentWithAllChildren)
        {
            if (node.Parent != null && !node.Parent.IsNotCheckable)
            {
                // When the parent already holds the new state, the recount is skipped and the
                // upward climb stops here.
                if (node.Parent.CheckState != newstate)
                {
                    if (node.Parent.Children != null && node.Parent.Children.Count > 0)
                    {
                        // Separators and totals are ignored. The parent becomes mixed when any real
                        // child is checked or mixed without all being checked.
                        if (node.Parent.Children.All(x => x.IsSeparator || x.IsTotal || x.CheckState == CheckingState.Check))
                        {
                            // Each parent update recurses again, so the recount climbs toward the
                            // root until it meets a non-checkable parent or one that already
                            // matches.
                            SetValue(node.Parent, CheckingState.Check, false);
                        }
                        else if (node.Parent.Children.Any(x => !x.IsSeparator && !x.IsTotal && x.CheckState != CheckingState.None))
                        {
                            SetValue(node.Parent, CheckingState.Unknown, false);
                        }
                        else
                        {
                            SetValue(node.Parent, CheckingState.None, false);
                        }
                    }
                }
            }
        }
        if (CheckChildrenWithParent)
        {
            // Unknown is never pushed down, so a parent that a recount leaves mixed keeps its
            // children as they are. Each child's own call finds this node already at newstate, so
            // it skips the parent recount.
            if (node.Children.HasRows() && newstate != CheckingState.Unknown)
            {
                foreach (var child in node.Children)
                {
                    SetValue(child, newstate, false);
                }
            }
        }
    }
    
    /// <summary>
    /// Returns false whenever control-wide editing is off or the node is not editable, is a
    /// separator or is not checkable. Otherwise the result is the value the handlers leave in the
    /// event args.
    /// </summary>
    protected bool IsEditEnabled(T node)
    {
        if (EditEnabled)
        {
            if (node.IsNotEditable || node.IsSeparator || node.IsNotCheckable)
            {
                return false;
            }
            else
            {
                // A mixed parent whose clicks would not reach its children is locked. Otherwise
                // clicking it would leave it out of step with them. A mixed leaf cycles on.
                if (node.CheckState == CheckingState.Unknown && node.Children.HasRows() && CheckParentWithAllChildren && !CheckChildrenWithParent)
                {
                    return false;
                }
                else
                {
                    var args = new NodeEventArgs<T>(node, true);
                    IsEditEnabledValueNeeded?.Invoke(this, args);
                    // The args start at true, so with no handlers attached an eligible node is
                    // editable; a handler must leave a bool here or the cast fails.
                    return (bool)args.Value;
                }
            }
        }
        return false;
    }

    public override void MouseDown(NodeEventArgs<T> args)
    {
        // Button 0 is the primary button in browser mouse events.
        if (args.MouseArgs.Button == 0 )
        {
            if (IsEditEnabled(args.Node))
            {
                var state = args.Node.CheckState;
                state = GetNewState(state);
                SetValue(args.Node, state);
            }
        }
        
    }
    
    public override void KeyDown(KeyboardEventArgs args)
    {
        // Space acts on Parent.SelectedNode, not on a clicked node, and is ignored when nothing is
        // selected.
        if (args.Code == "Space" && EditEnabled && Parent.SelectedNode != null)
        {
            var state = Parent.SelectedNode.CheckState;
            state = GetNewState(state);
            if (IsEditEnabled(Parent.SelectedNode))
            {
                SetValue(Parent.SelectedNode, state);
            }
        }
    }
    
    /// <summary>
    /// Two-state cycle: None → Check → None. With ThreeState: None → Check → Unknown → None.
    /// Unknown always moves to None.
    /// </summary>
    private CheckingState GetNewState(CheckingState state)
    {
        if (state == CheckingState.Unknown)
        {
            return CheckingState.None;
        }
        else if (state == CheckingState.None)
        {
            return CheckingState.Check;
        }
        else
        {
            if (!ThreeState)
            {
                return CheckingState.None;
            }
            else
            {
                return CheckingState.Unknown;
            }
        }
    }
}
