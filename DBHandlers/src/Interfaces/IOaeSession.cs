/*
 * One OAE session read from a source database: its dates, its notes and the test data converted
 * from the source measurement.
 */
using System;
using DRATELIO.Data.TestDataLib.Interface;

namespace DBHandlers.Interfaces
{
    public interface IOaeSession
    {
        DateTime CreateDate { get; }

        DateTime UpdateDate { get; }

        string Notes { get; }

        ITestData TestData { get; }
    }
}
