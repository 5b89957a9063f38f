/*
 * A patient record passed between sources and destinations, with identity, birth date, a unique
 * Guid and read-only test data.
 */
using System;
using System.Collections.Generic;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IDevicePatient
    {
        DateTime BirthDate { get; }
        string Id { get; }
        string FirstName { get; }
        string LastName { get; }
        IReadOnlyList<ITestData> TestDataList { get; }
        Guid UniqueId { get; }
    }
}
