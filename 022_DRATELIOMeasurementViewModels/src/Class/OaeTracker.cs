/*
 * Extends the base measurement tracker with OAE details: overall status, the settings of the first
 * emission, and each ear's frequency results flattened into one string. The OAE measurements are
 * fetched once in the constructor. They are read again each time TrackedProperties is enumerated.
 */
using DRATELIO.Common.TestData.Oae;
using DRATELIO.ViewModelsLib.Class;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.MeasurementViewModels.Class
{
    public class OaeTracker : BaseMeasurementTracker
    {
        #region Constructors

        public OaeTracker(Common.TestData.Interface.ITestData testData) : base(testData)
        {
            // Construction fails with ArgumentException when the test data has no OAE
            // measurements, so TrackedProperties can use OaeMeasurements without null checks.
            OaeMeasurements = testData.Get<Common.TestData.Interface.IOaeMeasurements>() ?? throw new ArgumentException();
        }

        #endregion

        private Common.TestData.Interface.IOaeMeasurements OaeMeasurements { get; }

        #region Properties
        public override IEnumerable<Tuple<string, string>> TrackedProperties
        {
            get
            {
                foreach (var tp in base.TrackedProperties)
                {
                    yield return tp;
                }

                yield return new Tuple<string, string>("OaeStatus", OaeMeasurements.Status.ToMeasurementStatusEnum().ToString());

                // Settings are taken only from the first emission. Enumerating past the status
                // entry throws InvalidOperationException when the emission list is empty.
                yield return new Tuple<string, string>("OaeMinPass",
                    OaeMeasurements.OtoacousticEmissions.First().MinPassSetting.ToString());
                yield return new Tuple<string, string>("OaePassSnrRatio",
                    OaeMeasurements.OtoacousticEmissions.First().PassSignalToNoiseRatio.ToString());
                yield return new Tuple<string, string>("OaeAutoStop",
                    OaeMeasurements.OtoacousticEmissions.First().AutoStop.ToString());
                yield return new Tuple<string, string>("OaeReverseFreq",
                    OaeMeasurements.OtoacousticEmissions.First().ReverseFrequency.ToString());
                yield return new Tuple<string, string>("OaePassFreq",
                    OaeMeasurements.OtoacousticEmissions.First().PassFrequency.ToString());
                yield return new Tuple<string, string>("OaeGraphType",
                    OaeMeasurements.OtoacousticEmissions.First().InstrumentGraphType.ToString());

                // Right is always emitted before Left, and an ear with no emissions yields no
                // entry at all.
                foreach (var earSide in new[] { Common.TestData.Enums.EarSide.Right, Common.TestData.Enums.EarSide.Left })
                {
                    if (OaeMeasurements.OtoacousticEmissions.Any(o => earSide == o.EarSide))
                    {
                        // Example: right-ear frequencies 1000 and 2000 give a RightOaes value of
                        // the form "Freq:1000; Status:…|Freq:2000; Status:…", with each status as
                        // its enum name. The invariant culture keeps the number format the same on
                        // every locale.
                        yield return new Tuple<string, string>($"{earSide}Oaes",
                            string.Join("|", OaeMeasurements.OtoacousticEmissions.Where(o => earSide == o.EarSide)
                                .SelectMany(o => o.Frequencies).Select(f =>
                                    $"Freq:{f.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}; Status:{f.Status.ToMeasurementStatusEnum()}")));
                    }
                }
            }
        }

        #endregion
    }
}
