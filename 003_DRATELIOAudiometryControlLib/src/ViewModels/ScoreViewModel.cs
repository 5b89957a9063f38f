using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    /// <summary>
    /// One row of a speech audiometry table: a score with the ear side and kind of test it belongs to.
    /// </summary>
    public class ScoreViewModel : BaseViewModel
    {
        public ScoreViewModel(Score score, EarSide earSide, ConductionTypes conductionType, ConditionEnum condition,
            SubMeasurementTypesEnum subMeasurementType)
        {
            Model = score;
            EarSide = earSide;
            ConductionType = conductionType;
            Condition = condition;
            SubMeasurementType = subMeasurementType;
        }

        public Score Model { get; }

        public EarSide EarSide { get; }

        public ConductionTypes ConductionType { get; }

        public ConditionEnum Condition { get; }

        public SubMeasurementTypesEnum SubMeasurementType { get; }

        public int Intensity => Model.Intensity ?? 0;

        public ToneAudiometryStatus Status => Model.Status;

        public int Index => Model.Index;

        /// <summary>
        /// Gets the name of the test and of its test group.
        /// </summary>
        public (string, string) TestDescriptor => (Model.TestName, Model.TestGroupName);

        public virtual string LocalizedPercentage => Model.Percentage.ToString();

        public virtual string LocalizedIntensity => Model.Intensity?.ToString() ?? string.Empty;

        public virtual string LocalizedMaskIntensity => Model.IntensityMasked?.ToString() ?? string.Empty;

        public virtual string TestDescription => TestDescriptor.Item2;

        public virtual string WrappedTestDescription => TestDescription;
    }
}
