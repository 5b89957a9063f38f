/*
 * The plain IOaeSession that the source readers hand to the converter.
 */
using System;
using DBHandlers.Interfaces;
using DRATELIO.Data.TestDataLib.Interface;

namespace DBHandlers
{
    /// <summary>
    /// Immutable: the constructor sets each get-only property once, storing the arguments as given
    /// with no null checks, so a null Notes or TestData reaches the converter unchanged.
    /// </summary>
    public class OaeSession : IOaeSession
    {
        public OaeSession(DateTime createDate, DateTime updateDate, string notes, ITestData testData)
        {
            CreateDate = createDate;
            UpdateDate = updateDate;
            Notes = notes;
            TestData = testData;
        }

        public DateTime CreateDate { get; }

        public DateTime UpdateDate { get; }

        public string Notes { get; }

        public ITestData TestData { get; }
    }
}
