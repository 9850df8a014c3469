// Stand-in for the maker's library AmiCommun, which can't be had: the extensions the components call.
using System.ComponentModel;
using System.Reflection;
using AmiLite.Enums;

namespace AmiCommun;

public static class Extensions
{
    /// <summary>The member's [Description], else its name.</summary>
    public static string GetDescription(this Enum value)
    {
        var field = value.GetType().GetField(value.ToString());
        return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
    }

    public static T Cast<T>(this object value) => (T)value;

    public static NonOui ToNonOui(this bool value) => value ? NonOui.Oui : NonOui.Non;

    public static bool HasRows<T>(this IEnumerable<T>? list) => list != null && list.Any();
}
