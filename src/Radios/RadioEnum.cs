/*
 * Builds a radio group from the members of an enum type. It renders a Radio container with one
 * clickable entry per member, drawn here instead of through RadioItem children. Each entry shows a
 * filled circle when it equals Value, followed by the member's description as its label. A click
 * goes through OnClick, which stores the member as Value and raises OnChange, unless Disabled is
 * set.
 */
using AmiCommun;
using AmiLite;
using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace velmeTia.Radios;
public class RadioEnum<TValue> : ComponentBase
{
   #region Public Parameter
   [Parameter(CaptureUnmatchedValues = true)]
   public Dictionary<string, object>? Attributes { get; set; }
   [Parameter]
   public EventCallback<TValue> OnChange { get; set; }
   [Parameter]
   public TValue? Value { get; set; }
   //----------------------------------------------------
   [Parameter]
   public bool Vertical_Align { get; set; }
   [Parameter]
   public bool Disabled { get; set; }

   #region Couleurs
   [Parameter]
   public WebColor Color { get; set; } = WebColor.Light_Dark;
   [Parameter]
   public bool HideValue0 { get; set; } = false;
   /// <summary>Des valeurs peuvent être filtrées avant que la fonction arrive ici</summary>
   [Parameter]
   public int[] Filters { get; set; } = new int[0];
   //----------------------------------------------------
   [Parameter]
   public WebColor RadioColor { get; set; }
   /// <summary>
   /// Works as in Radio: Color colors the icon unless RadioColor was set.
   /// </summary>
   WebColor RadioColor_()
   {
      if (RadioColor != default(WebColor)) return RadioColor;
      return Color;
   }
   #endregion


   #endregion

   #region Protected & Public method

   protected async Task OnClick(TValue value)
   {
      if (Disabled) return;
      Value = value;
      await OnChange.InvokeAsync(Value);
   }
   #endregion
   protected override void BuildRenderTree(RenderTreeBuilder builder) {
      builder.OpenComponent<Radio>(0);
      builder.AddAttribute(1, "Vertical_Align", Vertical_Align);
      builder.AddAttribute(2, "Attributes", Attributes);
      builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => {

         // GetValues returns one entry per name, so two names sharing a number would appear twice.
         // Distinct compares by value and keeps one entry for them.
         foreach (Enum@enum in Enum.GetValues(typeof(TValue)).Cast<Enum>().Distinct())
         {
            int e = Convert.ToInt32(@enum);
            // HideValue0 drops zero and negative members; for example, with None = 0 and Low = 1,
            // only Low is drawn.
            if (HideValue0 && e <= 0) continue;
            // Filters match on the integer value, not the name; Filters = {2} hides whichever
            // member equals 2.
            if (Filters.Contains(e)) continue;
            // The member is taken inside the loop, so each click lambda captures its own value.
            TValue member =  @enum.Cast<TValue>();
            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "mx-2 cursor-pointer");            
            // Disabled only dims the entries; the click handler stays attached, and the check in
            // OnClick is what blocks the change.
            content.AddAttribute(6, "style", Disabled ? "opacity:0.6" : "");
            content.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick(member)));
            content.OpenElement(8, "i");
            content.AddAttribute(9, "class", (Value.Equals(@enum) ? "fas fa-circle" : "far fa-circle") + " " + HtmlOptions.BootstrapColor("text",RadioColor_()));
            content.CloseElement();
            content.AddMarkupContent(10, "\r\n               ");
            content.OpenElement(11, "label");
            content.AddAttribute(12, "class", AmiLite.HtmlOptions.BootstrapColor("text", Color) + " cursor-pointer");
            content.AddContent(13, @enum.GetDescription());
            content.CloseElement();
            content.CloseElement();
         }
      }
      ));
      builder.CloseComponent();
   }
}
