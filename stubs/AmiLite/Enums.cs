// Stand-in for the maker's library AmiLite, which can't be had: the enums the components use.
namespace AmiLite.Enums;

public enum NonOui
{
    Non,
    Oui,
}

public enum CheckState
{
    Unchedk,
    Check,
    Indeterminate,
}

public enum CheckingState
{
    None,
    unchecked1 = None,
    Check,
    checkedState = Check,
    Unknown,
}

/// <summary>DropdownDate's modes: 0 is no mode.</summary>
public enum JSM
{
    None,
    Jour = 1,
    Semaine = 2,
    Mois = 3,
    Semestre = 4,
    Annee = 5,
    Periodique = 6,
}

public enum FileTransmissionStatus
{
    Unknown,
    Wrong_Types,
    Max_Files,
    Max_Size,
    Max_SizeTotal,
    Failure,
    Corrupted,
}
