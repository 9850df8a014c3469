using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AmiLite;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace velmeTia
{
    /// <summary>
    /// A Bootstrap-styled time-of-day input whose label is placed after the input inside the same
    /// group.
    /// </summary>
    public class HourPicker : ComponentBase
    {
        /// <summary>
        /// Any HTML attribute value placed here will be forwarded to placed on the element.
        /// This allow to set the Id or class and any standard or custom attribute inside the component
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object> Attributes { get; set; }

        /// <summary>
        /// The Id of the input element.
        /// </summary>
        [Parameter] public string Id { get; set; }

        /// <summary>
        /// The label of this component.
        /// </summary>
        [Parameter] public string Label { get; set; }

        [Parameter]
        public HtmlOptions.WebSize Size { get; set; } = HtmlOptions.WebSize.md;

        /// <summary>
        /// value of input. After trigger @onchange event you should read this property value or use @bind
        /// </summary>
        [Parameter] public DateTime Value { get; set; }

        [Parameter] public int Margin_top { get; set; } = 3;
        [Parameter] public int Margin_bottom { get; set; } = 3;

        /// <summary>
        ///  Disables the component.
        /// </summary>
        [Parameter] public bool Disabled { get; set; }

        /// <summary>
        ///  The callback to invoke when the content changes.
        /// </summary>
        [Parameter] public EventCallback<string> OnChange { get; set; }

        protected string GetId()
        {
            // An "id" passed as a plain attribute takes precedence over the Id parameter, as long
            // as it converts to a non-empty string.
            if (Attributes != null && Attributes.TryGetValue("id", out object value)
                && !string.IsNullOrEmpty(Convert.ToString(value)))
            {
                return $"{value}";
            }
            return Id;
        }

        protected string GetCssClass()
        {
            if (Attributes != null && Attributes.TryGetValue("class", out object value)
                && !string.IsNullOrEmpty(Convert.ToString(value)))
            {
                return $"{value}";
            }
            return "";
        }

        protected string GetStyle()
        {
            if (Attributes != null && Attributes.TryGetValue("style", out object value)
                && !string.IsNullOrEmpty(Convert.ToString(value)))
            {
                return $"{value}";
            }
            return "";
        }

        protected async Task OnChangeEvent(ChangeEventArgs e)
        {
            // The browser time input sends "HH:mm", or "HH:mm:ss" when seconds are shown. Only the
            // first two parts are used, so seconds are ignored.
            var time = e.Value.ToString().Split(':');
            // A cleared input sends an empty string, which splits into a single part. The value
            // then falls back to midnight of the same date and "00:00" is reported.
            if (time.Length < 2)
            {
                Value = Value.Date;
                await OnChange.InvokeAsync("00:00");
            }
            else
            {
                // Hour and minute are added to midnight of the current date, so the date part is
                // kept and seconds are dropped. Example: Value 2024-05-03 17:45:12 and input
                // "09:05" give 2024-05-03 09:05:00.
                Value = Value.Date.AddMinutes(Convert.ToInt32(time[0]) * 60 + Convert.ToInt32(time[1]));
                await OnChange.InvokeAsync(
                    time[0].PadLeft(2, '0') + ":" + time[1].PadLeft(2, '0')
                );
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Margins are written as a decimal fraction of rem, so 3 becomes 0.3rem and 12 becomes
            // 0.12rem. The caller's style is appended after the margins.
            string style = $"margin-top:0.{Margin_top}rem ;margin-bottom:0.{Margin_bottom}rem; {GetStyle()}";
            // DateTime.MinValue is treated as "no time chosen", so the placeholder text is shown
            // instead of 00:00.
            string value = Value == DateTime.MinValue ? "hh:mm" : Value.ToString("HH:mm");

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "btn-group w-100 " + GetCssClass());
            builder.AddAttribute(2, "style", style);

            builder.OpenElement(3, "input");
            builder.AddAttribute(4, "value", value);
            builder.AddAttribute(5, "class", "form-control " + HtmlOptions.BootstrapSize("form-control", Size));
            builder.AddAttribute(6, "id", GetId());
            builder.AddAttribute(7, "type", "time");
            builder.AddAttribute(8, "autocomplete", "off");
            builder.AddAttribute(9, "disabled", Disabled);
            builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeEvent));
            // The other attributes go on the input; class and style are already on the group.
            builder.AddMultipleAttributes(16, Attributes?.Where(a => a.Key != "class" && a.Key != "style"));
            builder.CloseElement();

            builder.AddMarkupContent(11, "\r\n   ");

            builder.OpenElement(12, "label");
            builder.AddAttribute(13, "class", "elem-form-group-label-up");
            builder.AddAttribute(14, "for", GetId());
            builder.AddContent(15, Label);
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
