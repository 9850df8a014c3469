/*
 * Edits a byte as seven independent flags, where bit i of CurrentValue maps to Slots_List[i].
 * OnParametersSet unpacks the bits into the array, and OnCheck flips one flag and rebuilds the
 * whole byte from all seven.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Diagnostics.CodeAnalysis;
using static AmiLite.HtmlOptions;

namespace velmeTia
{
   public class AMMTAPPMSRSNBase : InputBase<byte>
   {
      [Parameter]
      public bool ShowTAP { get; set; }
      [Parameter]
      public WebColor BGColor { get; set; }

      protected bool[] Slots_List { get; set; } = new bool[7];

      protected override void OnParametersSet()
      {
         for (int i = 0; i <= 6; i++)
         {
            // << binds tighter than &, so this tests bit i. For example, 5 (binary 101) sets slots
            // 0 and 2, and bit 7 is never read.
            Slots_List[i] = (CurrentValue & 1 << i) != 0;
         }
      }


      protected void OnCheck(byte value)
      {
         // Valid indices run from 0 to 6; a larger value throws IndexOutOfRangeException.
         Slots_List[value] = !Slots_List[value];


         // The byte is reset and then summed again, so slots 0 and 3 set give 1 + 8 = 9.
         CurrentValue = 0;

         CurrentValue = Slots_List[0] ? CurrentValue += 1 : CurrentValue;
         CurrentValue = Slots_List[1] ? CurrentValue += 2 : CurrentValue;
         CurrentValue = Slots_List[2] ? CurrentValue += 4 : CurrentValue;
         CurrentValue = Slots_List[3] ? CurrentValue += 8 : CurrentValue;
         CurrentValue = Slots_List[4] ? CurrentValue += 16 : CurrentValue;
         CurrentValue = Slots_List[5] ? CurrentValue += 32 : CurrentValue;
         CurrentValue = Slots_List[6] ? CurrentValue += 64 : CurrentValue;
      }
      protected override bool TryParseValueFromString(string? value, out byte result, [NotNullWhen(false)] out string? validationErrorMessage)
      {
         // The incoming string is ignored: the current value is kept and success is always
         // reported.
         result = CurrentValue;
         validationErrorMessage = null;
         return true;
      }
   }
}
