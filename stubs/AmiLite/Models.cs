// Stand-in for the maker's library AmiLite, which can't be had: the small models the components use.
namespace AmiLite;

public class ObjetId
{
    public int Id { get; set; }
    public string? Objet { get; set; }
}

public class DateBeginEnd
{
    public string Label { get; set; } = "";
    public DateTime Begin { get; set; }
    public DateTime End { get; set; }
}
