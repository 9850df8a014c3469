/*
 * Fills a dropdown component with one button per member of an enum type and shows the chosen
 * member's description as the displayed value. Until the user picks something, a non-empty
 * EmptyValue is shown instead and a placeholder entry heads the list. The first click sets
 * selectedDone, which removes both for the rest of the component's life. A click stores the member
 * in Value and raises OnChange.
 */
using AmiCommun;
using static AmiLite.HtmlOptions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Data;
namespace velmeTia.Selects;
public class Select_Enum<TValue> : ComponentBase
{
   #region Protected Parameter
   /// <summary>
   /// Nothing here sets it back to false, so if the parent later passes a new Value, EmptyValue
   /// does not return.
   /// </summary>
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
   protected override void BuildRenderTree(RenderTreeBuilder builder) {
      builder.OpenComponent<Select>(0);
      builder.AddAttribute(1, "Label", Label);
      builder.AddAttribute(2, "TextColor", TextColor);
      builder.AddAttribute(3, "Value", ValueStr());
      builder.AddAttribute(4, "Color", Color);
      builder.AddAttribute(5, "Attributes", Attributes);
      builder.AddAttribute(6, "Disabled", Disabled);
      builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => {
      content.OpenElement(8, "div");
      content.AddAttribute(9, "class", "list-group dropdown_menu");


      // The placeholder entry appears only while EmptyValue is in use, matching the check in
      // ValueStr.
      if (!selectedDone && !string.IsNullOrEmpty(EmptyValue)) {
      content.AddMarkupContent(10, "<button type=\"button\" class=\"list-group-item list-group-item-action\">...</button>");
      }
        // Distinct keeps one entry per numeric value when several enum names share it.
        foreach (Enum item in Enum.GetValues(typeof(TValue)).Cast<Enum>().Distinct())
        {
            // Exclude matches on the integer value; for example, Exclude = {0} hides the member
            // numbered 0 whatever its name.
            if (Exclude.Contains(Convert.ToInt32(item))) continue;
            var member = item.Cast<TValue>();
        content.OpenElement(11, "button");
        content.AddAttribute(12, "type", "button");
        content.AddAttribute(13, "class", "list-group-item list-group-item-action");
        content.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select_Onclick(member)));
        content.AddContent(15, item.GetDescription());
        content.CloseElement();
        }
      content.CloseElement();
      }
      ));
      builder.CloseComponent();
   }
   private string ValueStr()
   {
      // EmptyValue wins only before the first pick. Afterwards, or when EmptyValue is null or
      // empty, the description of Value is displayed.
      if (!selectedDone &&!string.IsNullOrEmpty(EmptyValue))return EmptyValue;
      return Value.Cast<Enum>().GetDescription();
   }
   protected override void OnParametersSet()
   {
      // Disabled is also copied into the unmatched attributes as disabled="disabled". TryAdd
      // leaves any entry already under that key unchanged.
      if (Disabled)
         Attributes.TryAdd("disabled", "disabled");   
   }
   private async Task Select_Onclick(TValue value)
   {
      // This flag is set before the callback, so the next render already drops EmptyValue and the
      // placeholder entry.
      selectedDone = true;
      Value = value;
      await OnChange.InvokeAsync(value);
   }
   #endregion
}
