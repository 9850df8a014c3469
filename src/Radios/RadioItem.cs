using AmiLite;
using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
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
      if (Parent == null)
         throw new ArgumentNullException(nameof(Parent), $"RadioItem must exist within a Radio");
      base.OnInitialized();
      Parent.AddItem(this);
   }
   private async Task OnClick()
   {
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
   protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
      __builder.OpenElement(0, "div");
      __builder.AddAttribute(1, "class", "mx-2");
      __builder.OpenElement(2, "i");
      __builder.AddAttribute(3, "class", (Parent.SelectedId == Id ? "fas fa-circle" : "far fa-circle") + " " + HtmlOptions.BootstrapColor("text", Parent.RadioColor_()));
      __builder.AddAttribute(4, "style", Disabled || Parent.Disabled ? "opacity:0.6" : "cursor:pointer");
      __builder.AddAttribute(5, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnClick));
      __builder.CloseElement();
      __builder.AddMarkupContent(6, "\r\n   ");
      __builder.OpenElement(7, "span");
      __builder.AddAttribute(8, "class", AmiLite.HtmlOptions.BootstrapColor("text", Parent.Color) + " " + (Parent.SelectedId == Id ? "fw-bold" : ""));
      __builder.AddAttribute(9, "style", Disabled || Parent.Disabled ? "opacity:0.6;cursor:default" : "cursor:pointer");
      __builder.AddAttribute(10, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnClick));
      __builder.AddContent(11, ChildContent);
      __builder.CloseElement();
      __builder.CloseElement();
   }
}
