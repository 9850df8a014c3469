/*
 * A Blazor component that picks a date in steps set by Mode: a year, a three-month block, a month,
 * a week, a day, or caller-supplied labelled periods. It renders a back button, a select of text
 * labels and a forward button. OnParametersSet builds the label list around StartDate and the
 * bounds _DateDeb and _DateFin. ValueDate turns the selected _ValueDate into its label, and
 * ValueDateChanged turns a label back into _ValueDate. The select and both buttons all end in
 * ValueDateChanged, which clamps the value and reports it through EventCallback. Labels are
 * written and parsed with the current culture and the same format strings, so they must stay in
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace velmeTia.Dropdowns;

public class DropdownDate : ComponentBase
{
    #region Parameters

    [Parameter] public AmiLite.Enums.JSM Mode { get; set; } = AmiLite.Enums.JSM.Mois; // 1: jour, 2: semaine, 3: mois, 4: trimestre, 5: annee, 6: Périodique
    [Parameter] public DateTime StartDate { get; set; } = DateTime.Now;
    /// <summary>
    /// Read only in Periodique mode. Every lookup by label or date uses Single, so labels must be
    /// unique and periods must not overlap. The range bounds are taken from the first and last
    /// elements.
    /// </summary>
    [Parameter] public AmiLite.DateBeginEnd[] Periods { get; set; }
    /// <summary>
    /// Receives the clamped _ValueDate after every change, including a button press that leaves the
    /// value where it was.
    /// </summary>
    [Parameter] public EventCallback<DateTime> EventCallback { get; set; }

    #endregion

    #region Variables

    /// <summary>
    /// The selected date. Each rebuild resets it to StartDate and aligns it to its block's start,
    /// except in Jour mode. Clamping can later leave it inside a block, for example on _DateDeb.
    /// </summary>
    public DateTime _ValueDate = new DateTime();
    /// <summary>
    /// Labels in display order. This is null until the first OnParametersSet, which runs before the
    /// first render.
    /// </summary>
    List<string> dates;
    /// <summary>
    /// Inclusive lower bound that ValueDateChanged clamps to. It keeps StartDate's day and time, so
    /// it usually falls inside the first block rather than on its start.
    /// </summary>
    private DateTime _DateDeb;
    /// <summary>
    /// Inclusive upper bound, set in the same way as _DateDeb from StartDate.
    /// </summary>
    private DateTime _DateFin;
    /// <summary>
    /// Inputs of the last rebuild. Tuple == compares Periods by reference, so a new array with the
    /// same contents triggers a rebuild, while editing the same array in place does not.
    /// </summary>
    private (DateTime, AmiLite.Enums.JSM, AmiLite.DateBeginEnd[]) _BuiltFrom;

    #endregion

    #region Others fonctions

    /// <summary>
    /// Returns [isCurrent, isPast] for one list label by parsing it back per Mode. Both flags can
    /// be true, since 1 January of the current year already lies before now.
    /// </summary>
    private bool[] CurrentOrPreviousDate(string date)
    {
        bool CurrentDate = false;        
        bool PreviousDate = false;
        string[] mois = date.Split(" ");
        switch (Mode)
        {
            case AmiLite.Enums.JSM.Annee:
                CurrentDate = date == DateTime.Now.ToString("yyyy");
                PreviousDate = DateTime.ParseExact(date, "yyyy", null) < DateTime.Now;
                break;
            case AmiLite.Enums.JSM.Semestre:
                // A Semestre label splits into month, "à", month, year. Tokens 0 and 3 give the
                // block's first month, and tokens 2 and 3 give its last month, whose
                // DateGetDernierJourMois result ends the block.
                DateTime firstDayQuarter = DateTime.ParseExact(mois[0] + " " + mois[3], "MMMM yyyy", null);
                DateTime endDayQuarter = AmiCommun.DateHours.DateGetDernierJourMois(DateTime.ParseExact(mois[2] + " " + mois[3], "MMMM yyyy", null), true);
                CurrentDate = (firstDayQuarter <= DateTime.Now.Date && DateTime.Now.Date <= endDayQuarter);
                PreviousDate = endDayQuarter < DateTime.Now;
                break;
            case AmiLite.Enums.JSM.Mois:
                CurrentDate = date == DateTime.Now.ToString("MMMM yyyy");
                PreviousDate = DateTime.Parse(date) < DateTime.Now;
                break;
            case AmiLite.Enums.JSM.Semaine:
                string firstDayWeek = mois[0] + " " + mois[1] + " " + mois[2]; // recuperation debut de semaine date
                CurrentDate = DateTime.ParseExact(firstDayWeek, "dd MMM yy", null) == AmiCommun.DateHours.DateGetLundi(DateTime.Now, true); // verification de semaine active
                PreviousDate = DateTime.ParseExact(firstDayWeek, "dd MMM yy", null) < DateTime.Now.Date; // verification de semaine passer
                break;
            case AmiLite.Enums.JSM.Jour:
                string firstDayEvery = mois[0] + " " + mois[1] + " " + mois[2];
                CurrentDate = DateTime.ParseExact(firstDayEvery, "dd MMM yyyy", null) == DateTime.Now.Date;
                PreviousDate = DateTime.ParseExact(firstDayEvery, "dd MMM yyyy", null) < DateTime.Now.Date;
                break;
            case AmiLite.Enums.JSM.Periodique:
                // Single throws if no period, or more than one, carries this label.
                AmiLite.DateBeginEnd _DureeCouranteTmp = Periods.Single(x => x.Label == date);
                CurrentDate = _DureeCouranteTmp.Begin <= DateTime.Now && _DureeCouranteTmp.End >= DateTime.Now;
                PreviousDate = _DureeCouranteTmp.End < DateTime.Now;                
                break;
            default:                
                break;
        }
        return new bool[] { CurrentDate, PreviousDate };
    }
    /// <summary>
    /// Formats _ValueDate as the label of the block it lies in, so the render can mark the selected
    /// option and compare it with the first and last entries. In Periodique mode this throws unless
    /// exactly one period contains the value.
    /// </summary>
    public string ValueDate()
    {
        switch (Mode)
        {
            case AmiLite.Enums.JSM.Annee:
                return _ValueDate.ToString("yyyy");
            case AmiLite.Enums.JSM.Semestre:
                // Must produce exactly the same text as the list entries, or the select shows no
                // selected option, so a value kept within range is shown by the block it lies in.
                DateTime firstMonth = new DateTime(_ValueDate.Year, ((_ValueDate.Month - 1) / 3) * 3 + 1, 1);
                // For example, August 2024: (8 - 1) / 3 is 2 in integer division, and 2 * 3 + 1 =
                // 7, so the label runs from July to September 2024.
                return firstMonth.ToString("MMMM") + " à " + firstMonth.AddMonths(2).ToString("MMMM yyyy");
            case AmiLite.Enums.JSM.Mois:
                return _ValueDate.ToString("MMMM yyyy");
            case AmiLite.Enums.JSM.Semaine:
                // Going through the week start makes any day of a week map to the same label as
                // its list entry.
                DateTime monday = AmiCommun.DateHours.DateGetLundi(_ValueDate, true);
                return monday.ToString("dd MMM yy") + " au " + monday.AddDays(6).Date.ToString("dd MMM yy") + " (" + AmiCommun.DateHours.WeekNumber(monday) + ")";
            case AmiLite.Enums.JSM.Jour:
                return _ValueDate.ToString("dd MMM yyyy");
            case AmiLite.Enums.JSM.Periodique:
                return Periods.Single(x => _ValueDate >= x.Begin && _ValueDate <= x.End).Label;
            default:
                // Modes without a case have an empty list, so this text matches no option.
                return StartDate.ToShortDateString();
        }
    }
    /// <summary>
    /// The single entry point for every change. It turns a label into the first date of its block,
    /// clamps it to [_DateDeb, _DateFin] and reports it. A label not in the list's format makes
    /// ParseExact throw.
    /// </summary>
    private void ValueDateChanged(string value)
    {
        switch (Mode)
        {
            case AmiLite.Enums.JSM.Annee:
                _ValueDate = DateTime.ParseExact(value, "yyyy", null);
                break;
            case AmiLite.Enums.JSM.Semestre:                
                // The month name of the first token plus the year of the last gives the block's
                // first day. A label from July to September 2024 gives 1 July 2024.
                _ValueDate = DateTime.ParseExact(value.Split(' ')[0] + " " + value.Split(' ').Last(), "MMMM yyyy", null);                
                break;
            case AmiLite.Enums.JSM.Mois:
                _ValueDate = DateTime.ParseExact(value, "MMMM yyyy", null);                
                break;
            case AmiLite.Enums.JSM.Semaine:
                // The first three tokens are the week start in dd MMM yy form. The rest of the
                // label, the end date and week number, is ignored.
                string x = value.Split(" ")[0] + " " + value.Split(" ")[1] + " " + value.Split(" ")[2];                
                _ValueDate = DateTime.ParseExact(x, "dd MMM yy", null);                
                break;
            case AmiLite.Enums.JSM.Jour:
                _ValueDate = DateTime.ParseExact(value, "dd MMM yyyy", null);
                break;
            case AmiLite.Enums.JSM.Periodique:
                // Picks the period's Begin. Single throws for an unknown or repeated label.
                _ValueDate = Periods.Single(x => x.Label == value).Begin;
                break;
            default:
                break;
        }

        // Example, Mois with StartDate 15 March 2024: _DateDeb is 15 October 2023. Picking October
        // 2023 parses to 1 October and is raised to 15 October, which still formats as October
        // 2023.
        if (_ValueDate < _DateDeb)
            _ValueDate = _DateDeb;
        if (_ValueDate > _DateFin)
            _ValueDate = _DateFin;

        // The returned task is not awaited, so a failing callback goes to the renderer.
        EventCallback.InvokeAsync(_ValueDate).ContinueWith(t => DispatchExceptionAsync(t.Exception!.InnerException!), TaskContinuationOptions.OnlyOnFaulted);
    }
    /// <summary>
    /// Per Mode, sets the bounds, aligns the selection, and fills the labels from _DateDebTmp up to
    /// and including _DateEnum.
    /// </summary>
    protected override void OnParametersSet()
    {
        // The list and the position are rebuilt only when StartDate, Mode or Periods change, so a
        // parent's render (such as the one its EventCallback causes) keeps the pick.
        if (dates != null && _BuiltFrom == (StartDate, Mode, Periods))
            return;
        _BuiltFrom = (StartDate, Mode, Periods);

        // Dates de la liste deroulente
        dates = new List<string>();

        // Every rebuild discards the previous pick and starts again from StartDate.
        _ValueDate = StartDate;

        // fixe l'intervalle de date passer et future dans le dropdown,
        DateTime _DateEnum = DateTime.MinValue;
        DateTime _DateDebTmp = DateTime.MinValue;
        switch (Mode)
        {
            case AmiLite.Enums.JSM.Annee:
                // StartDate 10 June 2024 gives bounds 10 June 2019 and 10 June 2029 and eleven
                // entries, 2019 through 2029.
                _DateDeb = StartDate.AddYears(-5);
                _DateFin = StartDate.AddYears(5);
                _ValueDate = new DateTime(_ValueDate.Year, 1, 1); // si _ValueDate n'est pas egale a 01/01/yyyy remet _ValueDate = 01/01/xxx            
                _DateDebTmp = new DateTime(_DateDeb.Year, 1, 1);
                _DateEnum = new DateTime(_DateFin.Year, 1, 1); // si _DateFin n'est pas egale a 01/01/yyyy remet _DateFin = 01/01/xxx
                break;


            case AmiLite.Enums.JSM.Semestre:
                // Blocks start in January, April, July and October. StartDate 20 May 2024 gives a
                // list from the April 2023 block to the April 2025 block, nine entries, with the
                // April 2024 block selected.
                _DateDeb = StartDate.AddMonths(-12);
                _DateFin = StartDate.AddMonths(12);
                _ValueDate = new DateTime(_ValueDate.Year, ((int)(((_ValueDate.Month - 1) / 3.0)) * 3) + 1, 1);
                _DateDebTmp = new DateTime(_DateDeb.Year, ((int)(((_DateDeb.Month - 1) / 3.0)) * 3) + 1, 1);
                // If the aligned list start lies more than 366 days before the selected block, it
                // is moved to twelve months before it. The end is capped the same way below.
                if ((_ValueDate - _DateDebTmp).TotalDays > 366)               
                    _DateDebTmp = _ValueDate.AddMonths(-12);
                _DateEnum = new DateTime(_DateFin.Year, ((int)(((_DateFin.Month - 1) / 3.0)) * 3) + 1, 1);
                if ((_DateEnum - _ValueDate).TotalDays > 366)
                    _DateEnum = _ValueDate.AddMonths(12);                
                break;


            case AmiLite.Enums.JSM.Mois:
                // StartDate 15 March 2024 gives bounds 15 October 2023 and 15 August 2024, and
                // eleven months from October 2023 to August 2024.
                _DateDeb = StartDate.AddMonths(-5);
                _DateFin = StartDate.AddMonths(5);
                _ValueDate = new DateTime(_ValueDate.Year, _ValueDate.Month, 1);
                _DateDebTmp = new DateTime(_DateDeb.Year, _DateDeb.Month, 1);
                if ((_ValueDate - _DateDebTmp).TotalDays > 366)
                    _DateDebTmp = _ValueDate.AddMonths(-11);
                _DateEnum = new DateTime(_DateFin.Year, _DateFin.Month, 1);
                if ((_DateEnum - _ValueDate).TotalDays > 366)
                    _DateEnum = _ValueDate.AddMonths(11);
                break;

            case AmiLite.Enums.JSM.Semaine:
                // The list runs from the week start of three months back to that of three months
                // ahead, one entry every seven days.
                _DateDeb = StartDate.AddMonths(-3);
                _DateFin = StartDate.AddMonths(3);
                _ValueDate = AmiCommun.DateHours.DateGetLundi(_ValueDate, true);
                _DateDebTmp = AmiCommun.DateHours.DateGetLundi(_DateDeb, true);
                if ((_ValueDate - _DateDebTmp).TotalDays > 366)
                    _DateDebTmp = _ValueDate.AddDays(-364);
                _DateEnum = AmiCommun.DateHours.DateGetLundi(_DateFin, true);
                if ((_DateEnum - _ValueDate).TotalDays > 366)
                    _DateEnum = _ValueDate.AddDays(364);
                break;

            case AmiLite.Enums.JSM.Jour:
                _DateDeb = StartDate.AddMonths(-3);
                _DateFin = StartDate.AddMonths(3);
                // Days are not aligned, so _DateDebTmp keeps StartDate's time of day. Stepping by
                // whole days still yields one entry per calendar day.
                _DateDebTmp = _DateDeb;
                if ((_ValueDate - _DateDebTmp).TotalDays > 366)
                    _DateDebTmp = _ValueDate.AddMonths(-3);
                _DateEnum = _DateFin;
                if ((_DateEnum - _ValueDate).TotalDays > 366)
                    _DateEnum = _ValueDate.AddMonths(3);
                break;

            case AmiLite.Enums.JSM.Periodique:
                // Because the bounds come from the first and last elements, they span all periods
                // only when the array is in date order. Single throws unless exactly one period
                // contains StartDate.
                _DateDeb = Periods.First().Begin;
                _DateFin = Periods.Last().End;
                _ValueDate = Periods.Single(x => x.Begin <= StartDate && x.End >= StartDate).Begin;
                foreach (var item in Periods)
                    dates.Add(item.Label);

                // Returns before the loop, because the labels come straight from Periods.
                return;

            default:
                // Other modes leave the list empty and the selection at StartDate.
                return;
        }

        
        // The test is inclusive, so the block starting at _DateEnum is the last entry.
        while (_DateDebTmp <= _DateEnum)
        { // remplie le dropdown
            switch (Mode)
            {
                case AmiLite.Enums.JSM.Annee:
                    dates.Add(_DateDebTmp.ToString("yyyy"));
                    _DateDebTmp = _DateDebTmp.AddYears(1);
                    break;
                case AmiLite.Enums.JSM.Semestre:
                    dates.Add(_DateDebTmp.ToString("MMMM") + " à " + _DateDebTmp.AddMonths(2).ToString("MMMM yyyy"));
                    _DateDebTmp = _DateDebTmp.AddMonths(3);                    
                    break;
                case AmiLite.Enums.JSM.Mois:
                    dates.Add(_DateDebTmp.ToString("MMMM yyyy"));
                    _DateDebTmp = _DateDebTmp.AddMonths(1);
                    break;
                case AmiLite.Enums.JSM.Semaine:
                    // The week label is start, end six days later, and WeekNumber in brackets.
                    // ValueDate builds the same text, so the two must change together.
                    dates.Add(_DateDebTmp.Date.ToString("dd MMM yy") + " au " + _DateDebTmp.AddDays(6).Date.ToString("dd MMM yy") + " (" + AmiCommun.DateHours.WeekNumber(_DateDebTmp) + ")");
                    _DateDebTmp = _DateDebTmp.AddDays(7);
                    break;
                case AmiLite.Enums.JSM.Jour:
                    dates.Add(_DateDebTmp.Date.ToString("dd MMM yyyy"));
                    _DateDebTmp = _DateDebTmp.AddDays(1);
                    break;
                default:
                    break;
            }
        }
        
    }

    /// <summary>
    /// Steps one block forward from the start of the current block, but keeps the value if that
    /// step passes _DateFin. It then always calls ValueDateChanged, so the callback fires even at
    /// the end. Example, Mois with _DateFin 15 August 2024: from July, 1 August is in range and is
    /// taken; from August, 1 September is not, so August is sent again.
    /// </summary>
    private void ButtonDateAvance_Click()
    {
        switch (Mode)
        {
            case AmiLite.Enums.JSM.Annee:
                DateTime _DateValueTmp = new DateTime(_ValueDate.Year, 1, 1);
                _DateValueTmp = _DateValueTmp.AddYears(1);
                if (_DateValueTmp <= _DateFin)
                    _ValueDate = _DateValueTmp;

                ValueDateChanged(_ValueDate.ToString("yyyy"));
                break;
            case AmiLite.Enums.JSM.Semestre:                
                DateTime _DateValueTmp2 = new DateTime(_ValueDate.Year, ((int)(((_ValueDate.Month - 1) / 3.0)) * 3) + 1, 1);
                _DateValueTmp2 = _DateValueTmp2.AddMonths(3);
                if (_DateValueTmp2 <= _DateFin)
                    _ValueDate = _DateValueTmp2;

                // ValueDate() builds the label in the list's form, which ValueDateChanged parses
                // back.
                ValueDateChanged(ValueDate());
                break;
            case AmiLite.Enums.JSM.Mois:
                DateTime _DateValueTmp3 = new DateTime(_ValueDate.Year, _ValueDate.Month, 1);
                _DateValueTmp3 = _DateValueTmp3.AddMonths(1);
                if (_DateValueTmp3 <= _DateFin)
                    _ValueDate = _DateValueTmp3;

                ValueDateChanged(_ValueDate.ToString("MMMM yyyy"));
                break;
            case AmiLite.Enums.JSM.Semaine:
                DateTime _DateValueTmp4 = AmiCommun.DateHours.DateGetLundi(_ValueDate, true);
                _DateValueTmp4 = _DateValueTmp4.AddDays(7);
                if (_DateValueTmp4 <= _DateFin)
                    _ValueDate = _DateValueTmp4;

                ValueDateChanged(ValueDate());
                break;
            case AmiLite.Enums.JSM.Jour:
                DateTime _DateValueTmp5 = _ValueDate;
                _DateValueTmp5 = _DateValueTmp5.AddDays(1);
                if (_DateValueTmp5 <= _DateFin)
                    _ValueDate = _DateValueTmp5;

                ValueDateChanged(_ValueDate.ToString("dd MMM yyyy"));
                break;
            case AmiLite.Enums.JSM.Periodique:
                var DateTmp = _ValueDate;

                // Next period starting after the current value; at the last period it stays there
                // and the same value is re-sent.
                var Element = Periods.FirstOrDefault(x => DateTmp < x.Begin) ?? Periods.Last();
                DateTmp = Element.Begin;
                if (DateTmp <= _DateFin)
                    _ValueDate = DateTmp;
                ValueDateChanged(Element.Label);
                break;
            default:
                break;
        }           

    }
    /// <summary>
    /// Steps back one block only when the day before the current block's start is still in range. A
    /// step landing before _DateDeb is replaced by _DateDeb itself. Example, Mois with _DateDeb 15
    /// October 2023: from November, 31 October passes the test and 1 October is raised to 15
    /// October. From October, 30 September fails and the value stays.
    /// </summary>
    private void ButtonDateRecule_Click()
    {        
        switch (Mode)
        {
            case AmiLite.Enums.JSM.Annee:
                DateTime _DateValueTmp = new DateTime(_ValueDate.Year, 1, 1);
                if (_DateValueTmp.AddDays(-1) >= _DateDeb)
                {
                    _DateValueTmp = _DateValueTmp.AddYears(-1);
                    if (_DateValueTmp < _DateDeb)
                        _ValueDate = _DateDeb;
                    else
                        _ValueDate = _DateValueTmp;
                }


                ValueDateChanged(_ValueDate.ToString("yyyy"));
                break;
            case AmiLite.Enums.JSM.Semestre:                
                DateTime _DateValueTmp2 = new DateTime(_ValueDate.Year, ((int)(((_ValueDate.Month - 1) / 3.0)) * 3) + 1, 1);
                if (_DateValueTmp2.AddDays(-1) >= _DateDeb)
                {
                    _DateValueTmp2 = _DateValueTmp2.AddMonths(-3);
                    if (_DateValueTmp2 < _DateDeb)
                        _ValueDate = _DateDeb;
                    else
                        _ValueDate = _DateValueTmp2;
                }

                ValueDateChanged(ValueDate());
                break;
            case AmiLite.Enums.JSM.Mois:
                DateTime _DateValueTmp3 = new DateTime(_ValueDate.Year, _ValueDate.Month, 1);
                if (_DateValueTmp3.AddDays(-1) >= _DateDeb)
                {
                    _DateValueTmp3 = _DateValueTmp3.AddMonths(-1);
                    if (_DateValueTmp3 < _DateDeb)
                        _ValueDate = _DateDeb;
                    else
                        _ValueDate = _DateValueTmp3;
                }

                ValueDateChanged(_ValueDate.ToString("MMMM yyyy"));
                break;
            case AmiLite.Enums.JSM.Semaine:
                DateTime _DateValueTmp4 = AmiCommun.DateHours.DateGetLundi(_ValueDate, true);
                if (_DateValueTmp4.AddDays(-1) >= _DateDeb)
                {
                    _DateValueTmp4 = _DateValueTmp4.AddDays(-7);
                    if (_DateValueTmp4 < _DateDeb)
                        _ValueDate = _DateDeb;
                    else
                        _ValueDate = _DateValueTmp4;
                }

                ValueDateChanged(ValueDate());
                break;
            case AmiLite.Enums.JSM.Jour:
                DateTime _DateValueTmp5 = _ValueDate;
                if (_DateValueTmp5.AddDays(-1) >= _DateDeb)
                {
                    _DateValueTmp5 = _DateValueTmp5.AddDays(-1);
                    if (_DateValueTmp5 < _DateDeb)
                        _ValueDate = _DateDeb;
                    else
                        _ValueDate = _DateValueTmp5;
                }

                ValueDateChanged(_ValueDate.ToString("dd MMM yyyy"));
                break;
            case AmiLite.Enums.JSM.Periodique:
                var DateTmp = _ValueDate;

                // The previous period is the last one whose End lies before the value. This is
                // null when no period ends before it.
                var Element = Periods.LastOrDefault(x => DateTmp > x.End);
                // When the value is the first period's Begin, which equals _DateDeb, one day
                // earlier falls before it. The else branch then picks the first period, so its
                // label is sent again.
                if (DateTmp.AddDays(-1) >= _DateDeb)
                {
                    DateTmp = Element.Begin;
                    if (DateTmp < _DateDeb)
                    {
                        // If the previous period starts before _DateDeb, the first period reaching
                        // _DateDeb is used instead.
                        var ElementDebut = Periods.FirstOrDefault(x => _DateDeb <= x.End);
                        _ValueDate = ElementDebut.Begin;
                    }
                    else
                        _ValueDate = DateTmp;
                }
                else
                    Element = Periods.FirstOrDefault(x => _DateDeb <= x.End);

                ValueDateChanged(Element.Label);
                break;
            default:
                break;
        }        
    }

    #endregion

    #region Rendu

    /// <summary>
    /// Renders nothing for the enum's default value. Otherwise it renders a nav holding a list of
    /// three items: back button, select and forward button. Sequence numbers are fixed per source
    /// position, so the loop reuses 18 to 22 for every option.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Mode == default(AmiLite.Enums.JSM))
            return;

        builder.OpenElement(0, "nav");
        builder.OpenElement(1, "ul");
        builder.AddAttribute(2, "class", "dropdown-pagination justify-content-center my-2");

        // bouton precedent
        builder.OpenElement(3, "li");
        // The back button gets the disabled class when the list is empty or the selection's label
        // is the first entry.
        builder.AddAttribute(4, "class", "page-item " + (dates.Count == 0 || ValueDate() == dates[0] ? "disabled" : "cursor-pointer"));
        builder.OpenElement(5, "a");
        builder.AddAttribute(6, "class", "page-link");
        builder.AddAttribute(7, "style", "height: 100%;");
        builder.AddAttribute(8, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, ButtonDateRecule_Click));
        builder.AddMarkupContent(9, "<i class=\"fas fa-arrow-circle-left\"></i>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(10, "\r\n         ");

        // liste deroulante
        builder.OpenElement(11, "li");
        builder.AddAttribute(12, "class", "page-item");
        Console.WriteLine(ValueDate());
        builder.OpenElement(13, "select");
        // The select's value and each option's selected flag both come from ValueDate(), so an
        // option is marked only when its text matches that label exactly.
        builder.AddAttribute(14, "value", ValueDate());
        builder.AddAttribute(15, "class", "page-link " + (dates.Count == 0 ? "disabled" : "cursor-pointer") + " py-2");
        // Each option's value is its label text, which ValueDateChanged parses.
        builder.AddAttribute(16, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ChangeEventArgs>(this, args => ValueDateChanged(args.Value.ToString())));
        builder.AddAttribute(17, "style", "max-width:70vw;");
        foreach (string date in dates)
        {
            bool[] etat = CurrentOrPreviousDate(date);
            builder.OpenElement(18, "option");
            builder.AddAttribute(19, "selected", date == ValueDate());
            builder.AddAttribute(20, "value", date);
            // The current block is green and bold, any other past block amber, and later blocks
            // dark. The current flag is tested first because both flags can be true.
            builder.AddAttribute(21, "class", etat[0] ? "text-success font-weight-bold" : etat[1] ? "text-warning" : "text-dark");
            builder.AddContent(22, date);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(23, "\r\n         ");

        // bouton suivant
        builder.OpenElement(24, "li");
        // The forward button gets the disabled class when the list is empty or the selection's
        // label is the last entry.
        builder.AddAttribute(25, "class", "page-item " + (dates.Count == 0 || ValueDate() == dates[dates.Count - 1] ? "disabled" : "cursor-pointer"));
        builder.OpenElement(26, "a");
        builder.AddAttribute(27, "class", "page-link");
        builder.AddAttribute(28, "style", "height: 100%;");
        builder.AddAttribute(29, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, ButtonDateAvance_Click));
        builder.AddMarkupContent(30, "<i class=\"fas fa-arrow-circle-right\"></i>");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    #endregion
}
