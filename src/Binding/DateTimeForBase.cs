/*
 * Date input base that exposes a nullable view of its DateTime value and raises OnChange after
 * each write through that view. Reads map default(DateTime) to null, and writes map null back to
 * Minvalue. Text from the form is converted with Convert.ToDateTime.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using static AmiLite.HtmlOptions;

namespace velmeTia.Binding
{
    public partial class DateTimeForBase : InputBase<DateTime>
    {
        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public WebSize Size { get; set; } = WebSize.NormalSize;

        [Parameter]
        public int Margin_top { get; set; } = 3;

        [Parameter]
        public int Margin_bottom { get; set; } = 3;

        [Parameter]
        public EventCallback OnChange { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public DateTime Minvalue { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; } = null;

        public DateTime? _NullableValue
        {
            get
            {
                // default(DateTime) equals DateTime.MinValue, so a bound value at that minimum
                // reads as empty.
                if (CurrentValue == default)
                {
                    return null;
                }
                else
                {
                    return CurrentValue;
                }
            }
            set
            {
                if (value == null)
                {
                    // Clearing stores Minvalue, not default. If Minvalue was never set it is
                    // default, so the getter reads null again; any other Minvalue reads back as
                    // that date.
                    CurrentValue = Minvalue;
                }
                else
                {
                    CurrentValue = (DateTime)value;
                }

                // OnChange fires on every set, clearing included, after CurrentValue is updated. A
                // setter can't await it, so its failure goes to the renderer.
                OnChange.InvokeAsync().ContinueWith(t => DispatchExceptionAsync(t.Exception!.InnerException!), TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        protected override bool TryParseValueFromString(string value, out DateTime result, out string validationErrorMessage)
        {
            // Convert.ToDateTime uses the current culture and throws on text it can't parse, so
            // every call that returns reports success; a null string gives DateTime.MinValue.
            result = Convert.ToDateTime(value);
            validationErrorMessage = null;
            return true;
        }
    }
}
