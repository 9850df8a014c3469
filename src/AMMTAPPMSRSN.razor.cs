using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using static AmiLite.HtmlOptions;

namespace velmeTia
{
   /// <summary>
   /// Seven-slot selector: one toggle a slot, AM MT AP PM SR SN for slots 0 to 5 and TAP for slot
   /// 6, drawn only with ShowTAP. A slot that is on takes BGColor.
   /// </summary>
   public class AMMTAPPMSRSN : AMMTAPPMSRSNBase
   {
      private static readonly string[] SlotNames = { "AM", "MT", "AP", "PM", "SR", "SN", "TAP" };

      protected override void BuildRenderTree(RenderTreeBuilder builder)
      {
         builder.OpenElement(0, "div");
         builder.AddAttribute(1, "class", "btn-group " + CssClass);
         for (byte i = 0; i < (ShowTAP ? 7 : 6); i++)
         {
            byte slot = i;
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "type", "button");
            builder.AddAttribute(4, "class", "btn btn-sm " + (Slots_List[slot] ? "active btn-secondary text-white " + BootstrapColor("bg", BGColor) : "btn-outline-secondary"));
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCheck(slot)));
            builder.AddContent(6, SlotNames[slot]);
            builder.CloseElement();
         }
         builder.CloseElement();
      }
   }
}
