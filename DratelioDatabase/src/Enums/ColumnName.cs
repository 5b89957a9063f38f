/*
 * The columns of the DRATELIO tables, grouped by the table that holds them (Bemerk, Typ, PatNr
 * and IdMessen stand in several tables). The side columns end in Rt (right) and Bl (left). The
 * signal columns keep the numbers 36 and 37, which the SISI results handler reads by number.
 */
namespace DratelioDatabase.Enums
{
    public enum ColumnName
    {
        // Patient
        PatNr,
        Name,
        Vorname,
        GebDat,
        Geschl,
        VersNr,

        // Messen (session head rows)
        IdMessen,
        Datum,
        Zeit,
        Typ,
        Wandler,
        Form,
        MGeraet,
        Pruefer,
        Bemerk,
        HGLi,
        HGRe,

        // ImpLeist
        RFreq,
        RPegel,
        RThres,
        RZahl,
        TComp,
        TDruck,
        TGrad,
        TVol,

        // ImpKurv
        FeNr,
        Feld,

        // Spr2
        Nr,
        TNam,
        LNam,

        // Ton and Sprache
        FlgRt,
        FlgBl,
        PegelRt,
        PegelBl,
        Abgerk,
        Report,
        SignalRt = 36,
        SignalBl = 37,
        SWRt,
        SWBl,
        SigZeit
    }
}
