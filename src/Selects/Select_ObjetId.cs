/*
 * Shows a dropdown of ObjetId entries. Each entry's Objet text labels its button, and the current
 * Value's Objet is the displayed value. OnParametersSet replaces a missing or text-less Value with
 * a placeholder whose Id is -1, so BuildRenderTree can always read Value.Objet. A click stores the
 * chosen entry and passes it to EventCallback_OnChange.
 */
using AmiLite;
using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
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
      ObjetId value;
      // A Value with null or empty Objet counts as no choice even if its Id is set. For example,
      // Id 5 with Objet "" becomes the placeholder with Id -1 and text "Choix".
      if (Value != null && !string.IsNullOrEmpty(Value.Objet))
         value = Value;
      else
      {
         value = new ObjetId();
         value.Id = -1;
         value.Objet = "Choix";
      }
      // This runs each time parameters are set, so every Value the parent passes is normalized
      // before rendering.
      Value = value;
   }
   private async Task Select_Onclick(ObjetId value)
   {
      // Value is also updated locally, so the new text shows even before the parent passes the
      // entry back.
      Value = value;
      await EventCallback_OnChange.InvokeAsync(value);
   }
   #region Utils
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
   #endregion

   protected override void BuildRenderTree(RenderTreeBuilder builder) {
      builder.OpenComponent<Select>(0);
      builder.AddAttribute(1, "Label", Label);
      builder.AddAttribute(2, "Value", Value.Objet);
      builder.AddAttribute(3, "Color", Color);
      builder.AddAttribute(4, "TextColor", TextColor);
      builder.AddAttribute(5, "Disabled", Disabled);
      builder.AddAttribute(6, "Attributes", Attributes);
      builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => {
      content.OpenElement(8, "div");
      content.AddAttribute(9, "class", "list-group dropdown_menu");

        // When Items is null, the menu renders empty instead of throwing.
        if (Items != null) {
            foreach (var item in Items) {
        content.OpenElement(10, "button");
        content.AddAttribute(11, "type", "button");
        content.AddAttribute(12, "class", "list-group-item list-group-item-action");
        // In C# the foreach variable is new on each iteration, so each lambda keeps its own entry.
        content.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select_Onclick(item)));
        content.AddContent(14, item.Objet);
        content.CloseElement();
            }
        }
      content.CloseElement();
      }
      ));
      builder.CloseComponent();
   }
}
