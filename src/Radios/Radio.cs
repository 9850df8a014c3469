/*
 * Renders a flex container and passes itself to its child content as a cascading value, so nested
 * items can read the shared selection, colors and disabled flag. Items register through AddItem
 * while they initialize. A click in an item reaches Select, which stores the new SelectedId, asks
 * for a re-render and then raises OnChange with that id.
 */
using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace velmeTia.Radios;
public class Radio : ComponentBase
{
   #region Public Paramater
   [Parameter(CaptureUnmatchedValues = true)]
   public Dictionary<string, object> Attributes { get; set; }
   [Parameter]
   public bool Vertical_Align { get; set; }
   [Parameter]
   public RenderFragment ChildContent { get; set; }
   [Parameter]
   public bool Disabled { get; set; }
   //----------------------------------------------------
   #region Couleurs
   [Parameter]
   public WebColor Color { get; set; } = WebColor.Light_Dark;
   [Parameter]
   public WebColor RadioColor { get; set; }

   #endregion
   /// <summary>
   /// If RadioColor is left at its default, Color is used for the icons too, so one setting can
   /// color the whole group.
   /// </summary>
   public WebColor RadioColor_()
   {
      if (RadioColor != default(WebColor)) return RadioColor;
      return Color;
   }
   //----------------------------------------------------
   [Parameter]
   public EventCallback<int> OnChange { get; set; }
   [Parameter]
   public int SelectedId { get; set; }
   #endregion

   #region private Fields
   List<RadioItem> Items = new List<RadioItem>();
   #endregion
   #region Protected  & Public method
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
   internal void AddItem(RadioItem item)
   {
      Items.Add(item);
   }
   internal async Task Select(int newId)
   {
      // Clicking the id that is already selected returns early, so OnChange fires only when the
      // selection actually changes.
      if (SelectedId == newId) return;

      SelectedId = newId;
      // The callback re-renders its own receiver, not this component, so this call is what redraws
      // the radio and its items with the new SelectedId.
      StateHasChanged();
      await OnChange.InvokeAsync(SelectedId);
   }
   #endregion
   protected override void BuildRenderTree(RenderTreeBuilder builder) {
      builder.OpenElement(0, "div");
      // With Vertical_Align the items stack in a column; otherwise they sit in a row. Any class
      // passed as an unmatched attribute is appended.
      builder.AddAttribute(1, "class", "d-flex m-auto " + GetCssClass() + " " + (Vertical_Align ? "flex-column" : ""));
      builder.AddAttribute(2, "style", GetStyle());
      builder.OpenComponent<CascadingValue<Radio>>(3);
      builder.AddAttribute(4, "Value", this);
      builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => {
      content.AddContent(6, ChildContent);
      }
      ));
      builder.CloseComponent();
      builder.CloseElement();
   }
}
