/*
 * Renders a Blazor component that draws TreeNode-derived nodes as a table, one row per node, with
 * one cell per TreeColumn filled by that column's bindable controls. Parameters are copied by hand
 * in SetParametersAsync. OnInitialized, and OnAfterRender when NodesChanged is set, attach
 * per-node select and collapse actions and hook each column control's ValuePushed event back into
 * this component. BuildRenderTree walks the nodes depth first through DrawRecursive, which returns
 * one chained RenderFragment per subtree. Selection and collapsing always reach the page through
 * JavaScript calls on row ids. Checkbox changes go through JavaScript only when shouldRender is
 * false; otherwise they are applied to node state for the next render.
 */
using AmiLite;
using AmiLite.Enums;

using AmiCommun;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using wPostGet_All;

namespace velmeTia.TreeView
{
    /// <summary>
    /// T is the concrete node type itself, so Children is a List&lt;T&gt; that SetEvents and
    /// DrawRecursive can recurse into without casts.
    /// </summary>
    public class TreeView<T> : ComponentBase where T : TreeNode<T>
    {
        /// <summary>
        /// When false, ShouldRender blocks re-rendering and ValuePushed patches control cells
        /// through JavaScript instead.
        /// </summary>
        [Parameter]
        public bool shouldRender { get; set; } = true;
        /// <summary>
        /// Public flag set by callers after changing the nodes; OnAfterRender rewires events on the
        /// next non-first render and then clears it.
        /// </summary>
        public bool NodesChanged;

        [Parameter]
        public T Value { get; set; }

        /// <summary>
        /// Written as the id of the wrapper div around the table.
        /// </summary>
        [Parameter, Required]
        public string Id { get; set; }

        /// <summary>
        /// Class list applied to the table element.
        /// </summary>
        [Parameter]
        public string CustomClass { get; set; }

        /// <summary>
        /// Top-level nodes; OnInitialized walks them, and BuildRenderTree draws nothing when the
        /// list is empty.
        /// </summary>
        [Parameter]
        public List<T> RootNodes { get; set; }

        /// <summary>
        /// Column order sets cell order in every row; group rows use only the first column's
        /// controls and id.
        /// </summary>
        [Parameter]
        public List<TreeColumn<T>> Columns { get; set; }

        /// <summary>
        /// Used for the script functions selectOrUnselectTreeNode, hideOrShowTreeNodes and
        /// changeInnerHTML, which the page has to provide.
        /// </summary>
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Returning the flag lets callers freeze rendering; events bound with this as receiver
        /// still run, but their effects reach the page only through the JavaScript calls.
        /// </summary>
        protected override bool ShouldRender()
        {
            return shouldRender;
        }

        protected override void OnInitialized()
        {
            // Actions must exist before the first render, because every row binds UnselectAction
            // and every caret binds HideAction as a click callback.
            SetEvents(RootNodes);

            foreach (var col in Columns)
            {
                // Removing the handler before adding it keeps exactly one subscription per
                // control, since the same wiring is repeated in OnAfterRender whenever
                // NodesChanged is set.
                col.Controls?.ForEach(control => { control.Parent = this; control.ValuePushed -= OnValuePushed; control.ValuePushed += OnValuePushed; });
                //Create a new sortAction for each column. In this context a same col cannot be initialized twice
                col.SortAction = (e) =>
                {
                    // Flips SortOrder between 0 and 1; any other starting value becomes 1 only if
                    // it was 0, else 0.
                    col.SortOrder = col.SortOrder == 0 ? 1 : 0;
                };
            }
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Nodes added after the first render have no UnselectAction or HideAction yet. Because
            // OnAfterRender only follows a render, nothing is rewired while shouldRender keeps the
            // component from rendering.
            if (NodesChanged && !firstRender)
            {
                SetEvents(RootNodes);
                foreach (var col in Columns)
                {
                    col.Controls?.ForEach(control => { control.Parent = this; control.ValuePushed -= OnValuePushed; control.ValuePushed += OnValuePushed; });
                    //Create a new sortAction for each column. In this context a same col cannot be initialized twice
                    col.SortAction = (e) =>
                    {
                        col.SortOrder = col.SortOrder == 0 ? 1 : 0;
                    };
                }
                // Clearing the flag keeps later renders from rebuilding the actions and closures
                // again.
                NodesChanged = false;
            }
        }

        /// <summary>
        /// Walks the given nodes and all their descendants depth first. Each closure captures its
        /// node but reads RootNodes when it runs, so it sees the list current at click time.
        /// </summary>
        private void SetEvents(List<T> listNodes)
        {
            foreach (var node in listNodes)
            {
                //Clicking a node toggles its selection and unselects the previously selected nodes
                node.UnselectAction = async (e) =>
                {
                    // Every node in the tree is visited: each already selected node is toggled off
                    // and the clicked node is toggled. Example: with node 5 selected, clicking
                    // node 8 turns 5 off and 8 on; clicking 5 again turns it off once, leaving
                    // nothing selected.
                    foreach (var rootNode in RootNodes)
                    {
                        foreach (var n in rootNode.NodeWithChildren())
                        {
                            //Toggle click on current node
                            if (n.IsSelected || n == node)
                            {
                                n.IsSelected = !n.IsSelected;
                                // Each toggled row is restyled in the browser by its id with the
                                // node's Bootstrap background and text classes, so this works
                                // without a re-render.
                                await JSRuntime.InvokeVoidAsync("selectOrUnselectTreeNode", n.Id, AmiLite.HtmlOptions.BootstrapColor("bg", n.BackColor) + " " + AmiLite.HtmlOptions.BootstrapColor("text", n.ForeColor));
                            }
                        }
                    }
                };

                //Set hide action for remove element lines in htm part
                node.HideAction = async (e) =>
                {
                    // query is sent to the script as true when rows are being hidden and false
                    // when they are being shown again.
                    var query = true;

                    //When we hide children, it do the same for all its childrens
                    node.HideAllChildren = !node.HideAllChildren;
                    //Get all nested children for current node and store id in a list
                    var listHiddenNodes = new List<int>();
                    // When collapsing, ids are gathered level by level: for a node with children 3
                    // and 4, where 3 has child 7, the list becomes 3, 4 and then 7, so every
                    // descendant row is listed.
                    if (node.HideAllChildren)
                    {
                        var childrenList = node.Children;
                        while (childrenList != null && childrenList.Count > 0)
                        {
                            listHiddenNodes.AddRange(childrenList.Select(x => x.Id));
                            childrenList = childrenList.SelectMany(x => x.Children).ToList();
                        }
                    }
                    else // only the direct children for current node are shown again
                    {
                        // Expanding sends only the ids of the direct children; rows further down
                        // are not listed.
                        listHiddenNodes = node.Children?.Select(x => x.Id).ToList();
                        query = false;
                    }

                    // Use javascript for show or remove tr dom for fast render. The goal for using js is to secure our toggle action, avoid problem uncontrolled state
                    await JSRuntime.InvokeVoidAsync("hideOrShowTreeNodes", node.Id, listHiddenNodes.Distinct().ToArray(), node.HideAllChildren, query);
                };

                // Recursing here gives every descendant its own actions, so nested rows get the
                // same click and collapse behaviour as roots.
                SetEvents(node.Children);
            }
        }

        // Allow to use parameters dynamically
        public override Task SetParametersAsync(ParameterView parameters)
        {
            // Each incoming parameter is matched by name and assigned directly instead of relying
            // on the reflection-based assignment of ComponentBase.
            foreach (var parameter in parameters)
            {
                switch (parameter.Name)
                {
                    case nameof(Value):
                        Value = (T)parameter.Value;
                        break;
                    case nameof(Id):
                        Id = (string)parameter.Value;
                        break;
                    case nameof(CustomClass):
                        CustomClass = (string)parameter.Value;
                        break;
                    case nameof(RootNodes):
                        RootNodes = (List<T>)parameter.Value;
                        break;
                    case nameof(Columns):
                        Columns = (List<TreeColumn<T>>)parameter.Value;
                        break;
                    case nameof(shouldRender):
                        shouldRender = (bool)parameter.Value;
                        break;
                    default:
                        // Any name not listed, including extra HTML attributes placed on the
                        // component, makes parameter setting throw.
                        throw new ArgumentException("Unknown parameter: " + parameter.Name);
                }
            }

            // The base call receives an empty view so nothing is assigned twice, yet it still
            // drives the lifecycle: OnInitialized on the first call, then OnParametersSet and a
            // render request subject to ShouldRender.
            return base.SetParametersAsync(ParameterView.Empty);
        }

        // Forward the clicked value to the control
        private void MouseDown(T node, object value, BindableControl<T> control)
        {
            // The value was captured when the row was drawn, so the control receives the value
            // shown on screen rather than one read at click time.
            var args = new NodeEventArgs<T>(node, value);
            control.MouseDown(args);
        }

        // Subscribed once per control, where its Parent is set
        private async void OnValuePushed(object sender, NodeEventArgs<T> e) => await ValuePushed(sender, e);

        /// <summary>
        /// Separator and total rows are ignored. In the non-rendering branch the sender is cast to
        /// BindableControl&lt;T&gt; to build cell ids.
        /// </summary>
        private async Task ValuePushed(object sender, NodeEventArgs<T> e)
        {
            //Avoid problem when selecting separator or totals controls
            if (!e.Node.IsSeparator && !e.Node.IsTotal)
            {
                // With rendering frozen, the DOM is patched through JavaScript using the same span
                // ids DrawRecursive writes: node id, underscore, then the control's ColAndIndex.
                if (!shouldRender)
                {
                    var control = (BindableControl<T>)sender;
                    // For node 12 this targets the span whose id is 12_ followed by the control's
                    // ColAndIndex, wrapped in an array because the script takes a list of ids.
                    var controlId = new string[] { $"{e.Node.Id}_{control.ColAndIndex}" };

                    // Makes the choice exclusive across the whole tree: every other node in
                    // checkedState is set to unchecked1 and its cell for the same control is
                    // redrawn.
                    if (e.UncheckAllExceptThis)
                    {
                        //Unselect all nodes for returned control value list
                        var nodes = RootNodes.SelectMany(x => x.NodeWithChildren()).Where(x => x.CheckState == CheckingState.checkedState && x.Id != e.Node.Id).ToList();
                        // Uncheck control for others nodes
                        if (nodes.HasRows())
                        {
                            nodes.ForEach(x =>
                            {
                                x.CheckState = CheckingState.unchecked1;
                            });
                            // Only cells of the same control, with the same ColAndIndex, in other
                            // rows are touched; other columns keep their markup.
                            var controllerIds = nodes.Select(x => $"{x.Id}_{control.ColAndIndex}").ToArray();
                            // The markup written into those cells is the static unchecked markup
                            // held by CheckBoxControl<T>.
                            await JSRuntime.InvokeVoidAsync("changeInnerHTML", controllerIds, CheckBoxControl<T>._uncheck);
                        }
                    }

                    // Selected the clicked control
                    await JSRuntime.InvokeVoidAsync("changeInnerHTML", controlId, e.Value.ToString());
                }
                else
                {
                    // When rendering is allowed, only CheckState changes here; the rendered cells
                    // pick it up at the next render.
                    if (e.UncheckAllExceptThis)
                    {
                        UncheckAllNodesExceptCurrent(e.Node);
                    }
                }
            }
        }

        // Used when shouldRender is true: the state is changed on the nodes and rendered by the component
        private void UncheckAllNodesExceptCurrent(T current)
        {
            // Sets CheckState to unchecked1 on every node of every root except current, which
            // keeps whatever state it had.
            foreach (var node in RootNodes) //Could enumerate lot of nodes!!! (use foreach for quick exec)
            {
                node.NodeWithChildren().ForEach(x =>
                {
                    x.CheckState = x != current ? CheckingState.unchecked1 : x.CheckState;
                });
            }
        }

        // Returns the first selected node, searching the root nodes in order
        public T SelectedNode
        {
            get
            {
                // Roots are checked in list order and each subtree in NodeWithChildren order; the
                // first selected node wins, and null is returned when none is selected.
                foreach (var node in RootNodes)
                {
                    var selectedNode = node.NodeWithChildren().Where(x => x.IsSelected).FirstOrDefault();
                    if (selectedNode != default(T))
                    {
                        return selectedNode;
                    }
                }
                return default(T);
            }
        }

        // Id of the last separator node, 0 when there is none
        public int LastSeparatorNodeId
        {
            get
            {
                // Takes the last separator in NodeWithChildren order across all roots, so a
                // separator in the last root beats any in earlier roots.
                var selectedNode = RootNodes.SelectMany(x => x.NodeWithChildren().Where(e => e.IsSeparator)).LastOrDefault();
                return selectedNode != null ? selectedNode.Id : 0;
            }
        }

        /// <summary>
        /// Builds the markup by hand; the header and all body rows sit in one table inside a
        /// wrapper whose id is the Id parameter.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            //Draw the tree for informations, all others depends on it.
            if (RootNodes != null && RootNodes.Count > 0)
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "table-responsive treeview");
                // The 70vh height cap makes the wrapper scroll vertically, and the sticky thead
                // below stays pinned at its top while the rows move.
                __builder.AddAttribute(2, "style", "max-height: 70vh");
                __builder.AddAttribute(3, "id", Id);
                __builder.OpenElement(4, "table");
                __builder.AddAttribute(5, "style", "width:100%");
                __builder.AddAttribute(6, "class", CustomClass);

                //Create the Header
                if (Columns.Any(x => !string.IsNullOrEmpty(x.Header)))
                {
                    // A header row is drawn only when at least one column has a non-empty Header;
                    // otherwise the table starts directly with the body.
                    __builder.OpenElement(7, "thead");
                    __builder.AddAttribute(8, "style", "position: -webkit-sticky; position: sticky; top: 0; z-index: 2; background-color:white;outline: 1px solid;border-right:1px solid;");
                    __builder.OpenElement(9, "tr");
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        // The loop variable is copied because the sort click lambdas run later;
                        // capturing i itself would make every header read Columns[Columns.Count]
                        // at click time.
                        var index = i;
                        // Invariant culture keeps the decimal point a period: a Padding of 0.5
                        // becomes 0.5rem even under a culture that writes 0,5.
                        var padding = Columns[index].Padding.ToString(CultureInfo.InvariantCulture) + "rem";
                        // Hidden columns still get a th with display:none, so header and body
                        // cells stay aligned by position.
                        var hidden = !Columns[index].IsVisible ? "display:none;" : "";
                        __builder.OpenElement(10, "th");
                        __builder.AddAttribute(11, "id", "col_" + Columns[index].Id);
                        __builder.AddAttribute(12, "title", Columns[index].TooltipText);
                        // Headerstyle is appended last, so its declarations override the generated
                        // ones for the same property.
                        __builder.AddAttribute(13, "style", $"padding:{padding};min-width:{Columns[index].MinColumnWidth};max-width:{Columns[index].MaxColumnWidth};width:{Columns[index].Width};resize:horizontal;overflow:auto;border-right:1px solid;{hidden} {Columns[index].Headerstyle}");
                        __builder.AddAttribute(14, "class", Columns[index].Disabled ? "bg-light" : "");
                        if (Columns[index].Sortable)
                        {
                            __builder.OpenElement(15, "span");
                            __builder.AddAttribute(16, "class", "btn-group w-100 " + (Columns[index].TextAlign == HtmlOptions.TextAlign.center ? "justify-content-center" : ""));
                            // Sortable headers add ToString() as escaped text, while non-sortable
                            // headers below add the same text as raw markup.
                            __builder.AddContent(17, Columns[index].ToString());
                            __builder.AddMarkupContent(18, " ");
                            __builder.OpenElement(19, "i");
                            __builder.AddAttribute(20, "style", "z-index:1;");
                            __builder.AddAttribute(21, "class", "fas fa-sort-up sort-items " + (Columns[index].SortOrder == 0 ? "selected" : "notSelected"));
                            // Both icons toggle SortOrder between 0 and 1, so clicking either
                            // arrow switches it; the selected class then marks the up arrow for 0
                            // and the down arrow for 1.
                            __builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Columns[index].SortOrder = Columns[index].SortOrder == 0 ? 1 : 0));
                            __builder.CloseElement();
                            __builder.AddMarkupContent(23, " ");
                            __builder.OpenElement(24, "i");
                            __builder.AddAttribute(25, "class", "fas fa-sort-down sort-items " + (Columns[index].SortOrder == 1 ? "selected" : "notSelected"));
                            __builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Columns[index].SortOrder = Columns[index].SortOrder == 1 ? 0 : 1));
                            __builder.CloseElement();
                            __builder.CloseElement();
                        }
                        else
                        {
                            __builder.AddContent(27, (MarkupString)Columns[index].ToString());
                        }
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                //Create the body
                __builder.OpenElement(28, "tbody");
                // Each root yields a single fragment that already contains the rows of its whole
                // subtree.
                foreach (var node in RootNodes)
                {
                    __builder.AddContent(29, DrawRecursive(node, 0));
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }

            //Draw nodes informations
            RenderFragment DrawRecursive(T current, int index)
            {
                // Childless nodes reach the data-row branch only if they are not separators,
                // groups or totals, which are checked first.
                var isUnorderable = current.Children == null || current.Children.Count == 0; //isUnorderable is only true for nodes without children
                RenderFragment TableRow_Cols = null;
                RenderFragment tbody = null;
                // Depth indentation: each level adds 1.5rem, so a node drawn at index 2 gets 3rem.
                var treePaddingLeft = 1.5f * index;
                // The text color, background color and Bootstrap style classes are shared by every
                // row type below.
                var rowColors = HtmlOptions.BootstrapColor("text", current.ForeColor) + " " + HtmlOptions.BootstrapColor("bg", current.BackColor) + " " + HtmlOptions.BootstrapStyle(current.Style);

                //Create separardor
                if (current.IsSeparator)
                {
                    // A separator is a single cell spanning every column with a horizontal rule.
                    TableRow_Cols = builder =>
                    {
                        builder.OpenElement(30, "td");
                        builder.AddAttribute(31, "class", "cursor-pointer nodegroup");
                        builder.AddAttribute(32, "colspan", Columns.Count);
                        builder.AddMarkupContent(33, "<hr>");
                        builder.CloseElement();
                    };

                    tbody += builder =>
                    {
                        builder.OpenElement(34, "tr");
                        builder.AddAttribute(35, "id", current.Id);
                        builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, current.UnselectAction));
                        // Bootstrap's collapse class hides the row unless show is added; show is
                        // left off when any ancestor has HideAllChildren set, so a re-render keeps
                        // collapsed subtrees hidden.
                        builder.AddAttribute(37, "class", "nodegroup " + rowColors + " collapse " + (current.Parents().Any(x => x.HideAllChildren) ? "" : "show"));
                        builder.AddContent(38, TableRow_Cols);
                        builder.CloseElement();
                    };
                }
                else if (current.IsGroup)
                {
                    RenderFragment innerValue = null;
                    // The caret is drawn only for groups that have children and have not turned
                    // the arrow off; it points right when collapsed and down when expanded.
                    if (!current.NoArrowOnGroupNodes && !isUnorderable)
                    {
                        innerValue = builder =>
                        {
                            builder.OpenElement(39, "i");
                            builder.AddAttribute(40, "class", "hideIcon fa " + (current.HideAllChildren ? "fa-caret-right" : "fa-caret-down") + " me-2 fa-lg");
                            builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, current.HideAction));
                            builder.CloseElement();
                        };
                    }

                    // The single spanning cell takes the first column's id, since it stands for
                    // the whole row.
                    var nodeId = $"{current.Id}_{Columns[0].Id}";
                    TableRow_Cols = builder =>
                    {
                        builder.OpenElement(42, "td");
                        builder.AddAttribute(43, "id", nodeId);
                        builder.AddAttribute(44, "class", "cursor-pointer py-2");
                        builder.AddAttribute(45, "colspan", Columns.Count);
                        // Double-clicking anywhere in the group cell collapses or expands it, as
                        // does clicking the caret.
                        builder.AddAttribute(46, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, current.HideAction));
                        builder.AddAttribute(47, "style", "padding-left:" + treePaddingLeft.ToString(CultureInfo.InvariantCulture) + "rem");
                        builder.OpenElement(48, "div");
                        builder.AddAttribute(49, "class", "btn-group w-100 align-items-center");
                        builder.AddContent(50, innerValue);
                        //Col 0 for defining nodeGroup cell
                        foreach (var control in Columns[0].Controls)
                        {
                            // Only the first column's controls appear in a group row, each read
                            // with GetValue for this node.
                            var value = control.GetValue(current);
                            var id = $"{current.Id}_{control.ColAndIndex}";
                            builder.OpenElement(51, "span");
                            builder.AddAttribute(52, "class", "me-1");
                            builder.AddAttribute(53, "id", id);
                            // Clicks on a control go to MouseDown; stopping propagation keeps the
                            // row's onclick from also toggling selection.
                            builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MouseDown(current, value, control)));
                            builder.AddEventStopPropagationAttribute(55, "onclick", true);
                            // The value is inserted as raw markup rather than escaped text.
                            builder.AddContent(56, (MarkupString)value?.ToString());
                            builder.CloseElement();
                        }
                        builder.AddMarkupContent(57, "<hr class=\"flex-fill ms-2\">");
                        builder.CloseElement();
                        builder.CloseElement();
                    };

                    tbody += builder =>
                    {
                        builder.OpenElement(58, "tr");
                        builder.AddAttribute(59, "id", current.Id);
                        builder.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, current.UnselectAction));
                        // Group rows always get show, so unlike other row types they stay visible
                        // on render even under a collapsed ancestor.
                        builder.AddAttribute(61, "class", "nodegroup " + rowColors + " collapse show");
                        builder.AddContent(62, TableRow_Cols);
                        builder.CloseElement();
                    };
                }

                //Create total line
                else if (current.IsTotal)
                {
                    // Total rows draw one cell per column containing only a rule and an empty
                    // span; no control values are read for them.
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        // col is copied per iteration because the cell lambdas run at render time,
                        // after the loop has ended.
                        var col = i;
                        var nodeId = $"{current.Id}_{Columns[col].Id}";
                        if (col == 0)
                        {
                            // Only the first total cell holds a span padded by PaddingLeft,
                            // without the depth indentation other rows use.
                            var style = "padding-left:" + (current.PaddingLeft).ToString(CultureInfo.InvariantCulture) + "rem;";
                            TableRow_Cols += builder =>
                            {
                                builder.OpenElement(63, "td");
                                builder.AddAttribute(64, "id", nodeId);
                                builder.AddAttribute(65, "class", "py-1 fs-6");
                                builder.AddAttribute(66, "style", (!Columns[col].IsVisible ? "display:none;" : "") + " " + Columns[col].Bodystyle);
                                builder.AddMarkupContent(67, "<hr class=\"my-1 text-primary\">");
                                builder.OpenElement(68, "span");
                                builder.AddAttribute(69, "style", style);
                                builder.CloseElement();
                                builder.CloseElement();
                            };
                        }
                        else
                        {
                            TableRow_Cols += builder =>
                            {
                                builder.OpenElement(70, "td");
                                builder.AddAttribute(71, "id", nodeId);
                                builder.AddAttribute(72, "class", "py-1 fs-6 text-center");
                                builder.AddAttribute(73, "style", (!Columns[col].IsVisible ? "display:none;" : "") + " " + Columns[col].Bodystyle);
                                builder.AddMarkupContent(74, "<hr class=\"my-1 text-primary\"><span></span>");
                                builder.CloseElement();
                            };
                        }
                    }

                    tbody += builder =>
                    {
                        builder.OpenElement(75, "tr");
                        builder.AddAttribute(76, "id", current.Id);
                        builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, current.UnselectAction));
                        builder.AddAttribute(78, "class", "nodegroup " + rowColors + " collapse " + (current.Parents().Any(x => x.HideAllChildren) ? "" : "show"));
                        builder.AddContent(79, TableRow_Cols);
                        builder.CloseElement();
                    };
                }

                //Create data lines
                else if (isUnorderable)
                {
                    // Leaf rows: one cell per column, each holding that column's controls.
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        var col = i;
                        // The first column indents by PaddingLeft plus depth: PaddingLeft 1 at
                        // index 2 gives 1 + 3 = 4rem.
                        var style = "padding-left:" + (current.PaddingLeft + treePaddingLeft).ToString(CultureInfo.InvariantCulture) + "rem;";
                        var nodeId = $"{current.Id}_{Columns[col].Id}";
                        RenderFragment innerValue = builder =>
                        {
                            // A column without controls yields an empty cell instead of failing.
                            foreach (var control in Columns[col].Controls ?? Enumerable.Empty<BindableControl<T>>())
                            {
                                var value = control.GetValue(current);
                                var id = $"{current.Id}_{control.ColAndIndex}";
                                // Disabled or Empty columns keep their cell, shaded bg-light
                                // below, but draw none of their controls.
                                if (!Columns[col].Disabled && !Columns[col].Empty)
                                {
                                    builder.OpenElement(80, "span");
                                    builder.AddAttribute(81, "class", control.ControlClass);
                                    builder.AddAttribute(82, "id", id);
                                    // tabindex 0 makes the span focusable so it can receive key
                                    // presses, which are passed straight to the control's KeyDown.
                                    builder.AddAttribute(83, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, (KeyboardEventArgs k) => control.KeyDown(k)));
                                    builder.AddAttribute(123, "tabindex", "0");
                                    builder.AddAttribute(84, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MouseDown(current, value, control)));
                                    builder.AddEventStopPropagationAttribute(85, "onclick", true);
                                    builder.AddContent(86, (MarkupString)value?.ToString());
                                    builder.CloseElement();
                                }
                            }
                        };

                        // Alignment classes come from the Description of the TextAlign and
                        // VerticalAlign values.
                        var cellClass = Columns[col].TextAlign.GetDescription() + " " + Columns[col].VerticalAlign.GetDescription() + " " + (Columns[col].Disabled || Columns[col].Empty ? "bg-light" : "");
                        if (col == 0)
                        {
                            //Only first col is indented
                            TableRow_Cols += builder =>
                            {
                                builder.OpenElement(87, "td");
                                builder.AddAttribute(88, "id", nodeId);
                                builder.AddAttribute(89, "style", style + " " + (!Columns[col].IsVisible ? "display:none;" : "") + " " + Columns[col].Bodystyle);
                                builder.AddAttribute(90, "class", cellClass);
                                builder.AddContent(91, innerValue);
                                builder.CloseElement();
                            };
                        }
                        else
                        {
                            TableRow_Cols += builder =>
                            {
                                builder.OpenElement(92, "td");
                                builder.AddAttribute(93, "id", nodeId);
                                builder.AddAttribute(94, "style", (!Columns[col].IsVisible ? "display:none;" : "") + " " + Columns[col].Bodystyle);
                                builder.AddAttribute(95, "class", cellClass);
                                builder.AddContent(96, innerValue);
                                builder.CloseElement();
                            };
                        }
                    }

                    tbody += builder =>
                    {
                        builder.OpenElement(97, "tr");
                        builder.AddAttribute(98, "id", current.Id);
                        builder.AddAttribute(99, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, current.UnselectAction));
                        // Leaf rows follow the same ancestor rule as separators: hidden while any
                        // parent has HideAllChildren set.
                        builder.AddAttribute(100, "class", "collapse " + rowColors + " " + (current.Parents().Any(x => x.HideAllChildren) ? "" : "show"));
                        builder.AddContent(101, TableRow_Cols);
                        builder.CloseElement();
                    };

                }
                else
                {
                    // Parent rows: nodes with children that are not separators, groups or totals;
                    // every cell toggles collapse on double-click.
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        var col = i;
                        // Here PaddingLeft counts half: PaddingLeft 2 at index 1 gives 1 + 1.5 =
                        // 2.5rem, applied to the caret icon rather than the cell.
                        var style = "padding-left:" + (current.PaddingLeft / 2f + treePaddingLeft).ToString(CultureInfo.InvariantCulture) + "rem;vertical-align:middle;";
                        RenderFragment innerValue = null;
                        if (col == 0)
                        {
                            //Only first col is indented
                            //Collapse icon for caret and value for cell to display
                            innerValue = builder =>
                            {
                                builder.OpenElement(102, "i");
                                // The me-2 spacing is added only when PaddingLeft is 0.
                                builder.AddAttribute(103, "class", "hideIcon fa " + (current.HideAllChildren ? "fa-caret-right" : "fa-caret-down") + " " + (current.PaddingLeft == 0 ? " me-2" : "") + " fa-lg cursor-pointer");
                                builder.AddAttribute(104, "style", style);
                                builder.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, current.HideAction));
                                builder.CloseElement();
                            };
                        }

                        var nodeId = $"{current.Id}_{Columns[col].Id}";
                        TableRow_Cols += builder =>
                        {
                            builder.OpenElement(106, "td");
                            builder.AddAttribute(107, "id", nodeId);
                            builder.AddAttribute(108, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, current.HideAction));
                            builder.OpenElement(109, "div");
                            builder.AddAttribute(110, "class", "btn-group w-100 align-items-center");
                            builder.AddContent(111, innerValue);
                            // Controls are drawn in every column, after the caret in the first
                            // one, and are skipped for Disabled or Empty columns.
                            foreach (var control in Columns[col].Controls)
                            {
                                var value = control.GetValue(current);
                                var id = $"{current.Id}_{control.ColAndIndex}";
                                if (!Columns[col].Disabled && !Columns[col].Empty)
                                {
                                    builder.OpenElement(112, "span");
                                    builder.AddAttribute(113, "id", id);
                                    builder.AddAttribute(114, "class", "me-1");
                                    builder.AddAttribute(115, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MouseDown(current, value, control)));
                                    builder.AddEventStopPropagationAttribute(116, "onclick", true);
                                    builder.AddContent(117, (MarkupString)value?.ToString());
                                    builder.CloseElement();
                                }
                            }
                            builder.CloseElement();
                            builder.CloseElement();
                        };
                    }

                    tbody += builder =>
                    {
                        builder.OpenElement(118, "tr");
                        builder.AddAttribute(119, "id", current.Id);
                        builder.AddAttribute(120, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, current.UnselectAction));
                        builder.AddAttribute(121, "class", "collapse " + rowColors + " " + (current.Parents().Any(x => x.HideAllChildren) ? "" : "show"));
                        builder.AddContent(122, TableRow_Cols);
                        builder.CloseElement();
                    };
                }


                //generate nested childrens (recursive call with parent tBody defined for nested nodes and its childrens )
                if (current.Children != null)
                {
                    // Children are drawn one level deeper, which adds 1.5rem of indentation.
                    index++;
                    foreach (var item in current.Children)
                    {
                        // Appending each child's fragment after this row makes the delegate emit
                        // rows depth first, so children appear right below their parent in the
                        // flat tbody.
                        tbody += DrawRecursive(item, index);
                    }
                }

                // The returned delegate holds this row and all descendant rows, invoked in the
                // order they were added.
                return tbody;
            }
        }
    }
}
