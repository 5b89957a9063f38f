/*
 * Supplies starting test data, either the whole set or the single entry for one measurement filter
 * type.
 */
using System.Collections.Generic;

using DRATELIO.Common.TestData.Interface;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IInitialTestDataProvider
    {
        IEnumerable<ITestData> GetInitialTestData();
        ITestData GetInitialTestData(MeasurementFilterTypeEnum measurementFilterType);
    }
}
