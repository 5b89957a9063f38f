/*
 * Supplies the tracked properties common to measurement trackers: the filter type and ear side
 * from the test data, followed by whatever a newly built DeviceViewModel tracks. It also offers
 * static helpers that derived trackers can use to name properties and to check for tympanogram
 * data.
 */
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using System;
using System.Collections.Generic;

namespace DRATELIO.MeasurementViewModels.Class
{
    /// <summary>
    /// Baseclass for measurement trackers
    /// </summary>
    /// <seealso cref="DRATELIO.MeasurementViewModels.Interfaces.IMeasurementTracker" />
    public class BaseMeasurementTracker : IMeasurementTracker
    {
        protected ITestData TestData { get; }

        public BaseMeasurementTracker(ITestData testData)
        {
            TestData = testData ?? throw new ArgumentNullException(nameof(testData));
        }

        public virtual IEnumerable<Tuple<string, string>> TrackedProperties
        {
            get
            {
                yield return new Tuple<string, string>("MeasurementFilterType", TestData.GetMeasurementFilterType().ToString());
                yield return new Tuple<string, string>("EarSide", TestData.GetEarSide().ToString());

                // A new view model is built each time the property is enumerated, with null as its
                // second argument.
                DeviceViewModel dv = new DeviceViewModel(TestData, null);
                foreach (var item in dv.TrackedProperties)
                yield return item;
                yield break;
            }
        }

        /// <summary>
        /// Puts the ear side first and adds a space, so ("Gain", "Left") gives "Left Gain".
        /// </summary>
        protected static string GetTrackedPropertyName(string name, string earSide) => $"{earSide} {name}";

        /// <summary>
        /// A null YAxisData makes the lifted comparison false, so only a non-null, non-empty array
        /// counts.
        /// </summary>
        protected static bool MeasurementExists(Tympanogram tympanogram) => tympanogram.YAxisData?.Length > 0;


    }
}
