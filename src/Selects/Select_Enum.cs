using AmiCommun;
using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Data;
namespace velmeTia.Selects;
public class Select_Enum<TValue> : ComponentBase
{
   #region Protected Parameter
   private bool selectedDone = false;//cacher la valeur vide quand on sélectionne une valeur 
   [Parameter(CaptureUnmatchedValues = true)]
   public Dictionary<string, object> Attributes { get; set; } = new Dictionary<string, object>();
   //----------------------------------------------------
   [Parameter]
   public TValue Value { get; set; }
   [Parameter]
   public string Label { get; set; }
   /// <summary>Valeur par défaut pour Value vide</summary>
   [Parameter]
   public string EmptyValue { get; set; }
   [Parameter]
   public bool Disabled { get; set; }
   #region Couleurs
   [Parameter]
   public WebColor Color { get; set; } = WebColor.Light_Dark;
   [Parameter]
   public WebColor TextColor { get; set; }

   /// <summary>Des valeurs peuvent être exclues de la liste</summary>
   [Parameter]
   public int[] Exclude { get; set; } = new int[0];
   #endregion
   //----------------------------------------------------
   [Parameter]
   public EventCallback<TValue> OnChange { get; set; }
   #endregion
   #region Protected
   protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
      __builder.OpenComponent<Select>(0);
      __builder.AddAttribute(1, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Label));
      __builder.AddAttribute(2, "TextColor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<AmiLite.HtmlOptions.WebColor>(TextColor));
      __builder.AddAttribute(3, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ValueStr()));
      __builder.AddAttribute(4, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<AmiLite.HtmlOptions.WebColor>(Color));
      __builder.AddAttribute(5, "Attributes", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.Dictionary<string, object>>(Attributes));
      __builder.AddAttribute(6, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(Disabled));
      __builder.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
      __builder2.OpenElement(8, "div");
      __builder2.AddAttribute(9, "class", "list-group dropdown_menu");


      if (!selectedDone && !string.IsNullOrEmpty(EmptyValue)) {
      __builder2.AddMarkupContent(10, "<button type=\"button\" class=\"list-group-item list-group-item-action\">...</button>");
      }
        foreach (Enum item in Enum.GetValues(typeof(TValue)).Cast<Enum>().Distinct())
        {
            if (Exclude.Contains(Convert.ToInt32(item))) continue;
            var temp = item.Cast<TValue>();
        __builder2.OpenElement(11, "button");
        __builder2.AddAttribute(12, "type", "button");
        __builder2.AddAttribute(13, "class", "list-group-item list-group-item-action");
        __builder2.AddAttribute(14, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (__e) => Select_Onclick(temp)));
        __builder2.AddContent(15, item.GetDescription());
        __builder2.CloseElement();
        }
      __builder2.CloseElement();
      }
      ));
      __builder.CloseComponent();
   }
   private string ValueStr()
   {
      if (!selectedDone &&!string.IsNullOrEmpty(EmptyValue))return EmptyValue;
      return Value.Cast<Enum>().GetDescription();
   }
   protected override void OnParametersSet()
   {
      if (Disabled)
         Attributes.TryAdd("disabled", "disabled");   
   }
   private async Task Select_Onclick(TValue value)
   {
      selectedDone = true;
      Value = value;
      await OnChange.InvokeAsync(value);
   }
   #endregion
}
