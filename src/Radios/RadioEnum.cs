using AmiCommun;
using AmiLite;
using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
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
   protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
      __builder.OpenComponent<Radio>(0);
      __builder.AddAttribute(1, "Vertical_Align", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(Vertical_Align));
      __builder.AddAttribute(2, "Attributes", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.Dictionary<string, object>>(Attributes));
      __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {

         foreach (Enum@enum in Enum.GetValues(typeof(TValue)).Cast<Enum>().Distinct())
         {
            int e = Convert.ToInt32(@enum);
            if (HideValue0 && e <= 0) continue;
            if (Filters.Contains(e)) continue;
            TValue temp =  @enum.Cast<TValue>();
            __builder2.OpenElement(4, "div");
            __builder2.AddAttribute(5, "class", "mx-2 cursor-pointer");            
            __builder2.AddAttribute(6, "style", Disabled ? "opacity:0.6" : "");
            __builder2.AddAttribute(7, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (__e) => OnClick(temp)));
            __builder2.OpenElement(8, "i");
            __builder2.AddAttribute(9, "class", (Value.Equals(@enum) ? "fas fa-circle" : "far fa-circle") + " " + HtmlOptions.BootstrapColor("text",RadioColor_()));
            __builder2.CloseElement();
            __builder2.AddMarkupContent(10, "\r\n               ");
            __builder2.OpenElement(11, "label");
            __builder2.AddAttribute(12, "class", AmiLite.HtmlOptions.BootstrapColor("text", Color) + " cursor-pointer");
            __builder2.AddContent(13, @enum.GetDescription());
            __builder2.CloseElement();
            __builder2.CloseElement();
         }
      }
      ));
      __builder.CloseComponent();
   }
}
