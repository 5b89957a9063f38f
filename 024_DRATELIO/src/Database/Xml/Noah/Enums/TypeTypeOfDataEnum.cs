/*
 * Only the first member has an explicit value; the rest count up from 0 to 11, so ImpedanceLeft is
 * 6. Inserting a member in the middle would shift every later number.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TypeTypeOfDataEnum
    {
        Audiogram = 0,
        HearingInstrumentSelectionLeft,
        HearingInstrumentSelectionRight,
        HearingInstrumentFittingLeft,
        HearingInstrumentFittingRight,
        RemoteControlSelection,
        ImpedanceLeft,
        ImpedanceRight,
        REMLeft,
        REMRight,
        HITLeft,
        HITRight,
    }
}
