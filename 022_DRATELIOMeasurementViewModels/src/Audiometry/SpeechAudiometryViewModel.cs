/*
 * Wraps a Speech measurement record for display as an ear measurement. Ear side, conduction type,
 * sub-measurement type, scores and level unit are read straight from the model, and an info line
 * is added when free-field filtering was used.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class SpeechAudiometryViewModel : EarMeasurementViewModel
    {
        public SpeechAudiometryViewModel(Speech speechAudiometry)
        {
            Model = speechAudiometry;
        }

        protected Speech Model { get; }

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.Speech;

        public override EarSide EarSide => Model.EarSide;

        /// <summary>
        /// A null condition on the model reads as the enum's default value rather than failing.
        /// </summary>
        public virtual ConditionEnum Condition => Model.Condition.GetValueOrDefault();

        public virtual ConductionTypes ConductionType => Model.ConductionTypes;

        public virtual SubMeasurementTypesEnum SubMeasurementType => Model.MeasurementType;

        public IEnumerable<Score> Scores => Model.Scores;

        public LevelUnit LevelUnit => Model.LevelUnit;

        public override IEnumerable<RichString> MeasurementInfo
        {
            get
            {
                // At most one line is yielded, however many scores have the free-field equivalent
                // filter active; with none, the sequence is empty.
                if (Model.Scores.Any(s => s.IsFreeFieldEquivalentFilterActive))
                {
                    yield return
                        LanguageReader.Instance.GetString(StringIDEnum.IDS_VOICE_INFO_THRESHOLD_SETTINGS_VISIBLE)
                            .ToRichString();
                }
            }
        }
    }
}
