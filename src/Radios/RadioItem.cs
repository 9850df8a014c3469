/*
 * Represents one option inside a Radio. It receives the Radio as a cascading parameter and
 * registers with it during initialization. It draws a circle icon and its child content, and both
 * respond to clicks. The icon is filled and the text bold when the parent's SelectedId equals this
 * Id. A click is ignored when this item or the parent is disabled; otherwise the parent's Select
 * stores the id and raises the group's OnChange.
 */
using AmiLite;
using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace velmeTia.Radios;
public class RadioItem : ComponentBase
{
   #region Public Paramater
   [Parameter(CaptureUnmatchedValues = true)]
   public Dictionary<string, object> Attributes { get; set; }
   [Parameter]
   public RenderFragment ChildContent { get; set; }
   [Parameter]
   public int Id { get; set; }
   [Parameter]
   public bool Disabled { get; set; }
   #endregion

   #region Protected Fields & Properties & Events
   [CascadingParameter]
   Radio? Parent { get; set; }
   #endregion
   #region Protected method
   protected override void OnInitialized()
   {
      // An item placed outside a Radio throws here, because every render and every click reads
      // Parent.
      if (Parent == null)
         throw new ArgumentNullException(nameof(Parent), $"RadioItem must exist within a Radio");
      base.OnInitialized();
      Parent.AddItem(this);
   }
   private async Task OnClick()
   {
      // Either flag blocks selection: the item's own Disabled or the whole group's.
      if (Disabled || Parent.Disabled) return;
      await Parent.Select(Id);
   }
   protected string GetCssClass()
   {
      object value;
      if (Attributes != null && Attributes.TryGetValue("class", out value) && !string.IsNullOrEmpty(Convert.ToString(value)))
         return $"{value}";
      return "";
   }
   protected string GetStyle()
   {
      object value;
      if (Attributes != null && Attributes.TryGetValue("style", out value) && !string.IsNullOrEmpty(Convert.ToString(value)))
         return $"{value}";
      return "";
   }
   #endregion
   protected override void BuildRenderTree(RenderTreeBuilder builder) {
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "mx-2");
      builder.OpenElement(2, "i");
      // The icon and label colors come from the parent, so all items in a group share them.
      builder.AddAttribute(3, "class", (Parent.SelectedId == Id ? "fas fa-circle" : "far fa-circle") + " " + HtmlOptions.BootstrapColor("text", Parent.RadioColor_()));
      // Disabled items are dimmed and lose the pointer cursor. The onclick handler is still
      // attached, so the check in OnClick is what prevents selection.
      builder.AddAttribute(4, "style", Disabled || Parent.Disabled ? "opacity:0.6" : "cursor:pointer");
      builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
      builder.CloseElement();
      builder.AddMarkupContent(6, "\r\n   ");
      builder.OpenElement(7, "span");
      // Only the item whose Id matches the parent's SelectedId gets the bold label.
      builder.AddAttribute(8, "class", AmiLite.HtmlOptions.BootstrapColor("text", Parent.Color) + " " + (Parent.SelectedId == Id ? "fw-bold" : ""));
      builder.AddAttribute(9, "style", Disabled || Parent.Disabled ? "opacity:0.6;cursor:default" : "cursor:pointer");
      builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
      builder.AddContent(11, ChildContent);
      builder.CloseElement();
      builder.CloseElement();
   }
}
