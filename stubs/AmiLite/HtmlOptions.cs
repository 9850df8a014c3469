// Stand-in for the maker's library AmiLite, which can't be had: the HTML options that the
// components import with `using static AmiLite.HtmlOptions`, written from their callers.
using System.ComponentModel;
using System.Globalization;

namespace AmiLite;

public static class HtmlOptions
{
    /// <summary>Bootstrap colours; None (the default) is "no colour".</summary>
    public enum WebColor
    {
        None,
        Primary,
        primary = Primary,
        Secondary,
        Success,
        success = Success,
        Danger,
        danger = Danger,
        Info,
        Light,
        Dark,
        Light_Dark,
        Pink,
        LightBlue,
    }

    public enum WebSize
    {
        xsmall,
        sm,
        small = sm,
        Middle,
        Md = Middle,
        md = Middle,
        NormalSize = Middle,
    }

    public enum WebAnimation
    {
        Scale_left,
        Slide_left,
        Slide_right,
        Slide_top,
        Slide_bottom,
        Bounce,
        Shake,
        Rotate_in,
    }

    public enum WebInputType
    {
        Text,
        Search,
    }

    /// <summary>Column widths of a Grid, as a share of the table.</summary>
    public enum WebWidth
    {
        Auto,
        W10,
        W25,
        W50,
        W75,
        W100,
    }

    public enum TextAlign
    {
        [Description("text-start")] left,
        [Description("text-center")] center,
        [Description("text-end")] right,
    }

    public enum VerticalAlign
    {
        [Description("align-middle")] middle,
        [Description("align-top")] top,
        [Description("align-bottom")] bottom,
    }

    /// <summary>Text style of a tree node.</summary>
    public enum TextStyle
    {
        Normal,
        Bold,
        Italic,
    }

    /// <summary>("btn", Primary) gives "btn-primary", ("--bs", Light_Dark) "--bs-light-dark"; None gives "".</summary>
    public static string BootstrapColor(string prefix, WebColor color)
    {
        if (color == WebColor.None) return "";
        return prefix + "-" + color.ToString().ToLowerInvariant().Replace('_', '-');
    }

    public static string BootstrapColor(this WebColor color, string prefix) => BootstrapColor(prefix, color);

    /// <summary>("btn", sm) gives "btn-sm"; the middle size has no class. Bootstrap has no size under sm.</summary>
    public static string BootstrapSize(string prefix, WebSize size)
    {
        return size == WebSize.Middle ? "" : prefix + "-sm";
    }

    /// <summary>A number of milliseconds as a CSS duration; anything else gives one second.</summary>
    public static string AnimationDuration(string duration)
    {
        return int.TryParse(duration, NumberStyles.Integer, CultureInfo.InvariantCulture, out int ms) && ms > 0 ? ms + "ms" : "1s";
    }

    public static string InputTypeStr(WebInputType type) => type.ToString().ToLowerInvariant();

    public static string BtWidth(WebWidth width)
    {
        return width == WebWidth.Auto ? "auto" : width.ToString().Substring(1) + "%";
    }

    public static string BootstrapStyle(TextStyle style)
    {
        switch (style)
        {
            case TextStyle.Bold: return "fw-bold";
            case TextStyle.Italic: return "fst-italic";
            default: return "";
        }
    }
}
