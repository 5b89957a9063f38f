/*
 * Flag set of assessment outcomes: 1, 2 and 4 combine bitwise, and 0 means none.
 */
using System;

namespace DRATELIO.Common.TestData.Enums
{
    [Flags]
    public enum AssessmentResult
    {
        NoMeasuresRequired = 0,
        MeasuresRecommended = 1,
        EarlierExaminationRecommended = 2,
        ActivityChangeSuggested = 4
    }
}
