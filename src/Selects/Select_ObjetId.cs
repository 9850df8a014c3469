using AmiLite;
using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace velmeTia.Selects;

public class Select_ObjetId : ComponentBase
{
   [Parameter(CaptureUnmatchedValues = true)]
   public Dictionary<string, object> Attributes { get; set; }
   [Parameter]
   public string Label { get; set; }
   [Parameter]
   public ObjetId Value { get; set; }=new ObjetId();
   [Parameter]
   public bool Disabled { get; set; }
   [Parameter]
   public WebColor Color { get; set; } = WebColor.Light_Dark;
   [Parameter]
   public WebColor TextColor { get; set; }
   [Parameter]
   public ObjetId[] Items { get; set; }
   [Parameter]
   public EventCallback<ObjetId> EventCallback_OnChange { get; set; }
   #region Protected
   protected override void OnParametersSet()
   {
      ObjetId ln;
      if (Value != null && !string.IsNullOrEmpty(Value.Objet))
         ln = Value;
      else
      {
         ln = new ObjetId();
         ln.Id = -1;
         ln.Objet = "Choix";
      }
      Value = ln;
   }
   private async Task Select_Onclick(ObjetId value)
   {
      Value = value;
      await EventCallback_OnChange.InvokeAsync(value);
   }
   #region Utils
   protected string GetCssClass()
   {
      object k;
      if (Attributes != null && Attributes.TryGetValue("class", out k) && !string.IsNullOrEmpty(Convert.ToString(k)))
         return $"{k}";
      return "";
   }
   protected string GetStyle()
   {
      object k;
      if (Attributes != null && Attributes.TryGetValue("style", out k) && !string.IsNullOrEmpty(Convert.ToString(k)))
         return $"{k}";
      return "";
   }
   #endregion
   #endregion

   protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
      __builder.OpenComponent<Select>(0);
      __builder.AddAttribute(1, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Label));
      __builder.AddAttribute(2, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Value.Objet));
      __builder.AddAttribute(3, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<AmiLite.HtmlOptions.WebColor>(Color));
      __builder.AddAttribute(4, "TextColor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<AmiLite.HtmlOptions.WebColor>(TextColor));
      __builder.AddAttribute(5, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(Disabled));
      __builder.AddAttribute(6, "Attributes", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.Dictionary<string, object>>(Attributes));
      __builder.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
      __builder2.OpenElement(8, "div");
      __builder2.AddAttribute(9, "class", "list-group dropdown_menu");

        if (Items != null) {
            foreach (var item in Items) {
        __builder2.OpenElement(10, "button");
        __builder2.AddAttribute(11, "type", "button");
        __builder2.AddAttribute(12, "class", "list-group-item list-group-item-action");
        __builder2.AddAttribute(13, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (__e) => Select_Onclick(item)));
        __builder2.AddContent(14, item.Objet);
        __builder2.CloseElement();
            }
        }
      __builder2.CloseElement();
      }
      ));
      __builder.CloseComponent();
   }
}
