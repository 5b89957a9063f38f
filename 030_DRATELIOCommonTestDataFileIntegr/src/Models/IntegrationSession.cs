/*
 * A plain record of one examination session: who screened, where, optional hospital status and
 * screening stage, free-text notes and creation time.
 */
using System;
using DRATELIO.Common.TestData.FileIntegration.Enums;

namespace DRATELIO.Common.TestData.FileIntegration.Models
{
    [Serializable]
    public class IntegrationSession
    {
        public IntegrationSession()
        {
        }

        /// <summary>
        /// The description is stored as Notes, and facility, hospital status and screening stage
        /// stay null.
        /// </summary>
        public IntegrationSession(string screener, string description, DateTimeOffset created)
            : this(screener, null, null, null, description, created)
        {
        }

        public IntegrationSession(string screener, string facility, HospitalStatus? hospitalStatus, ScreeningStage? screeningStage, string notes, DateTimeOffset created)
        {
            Screener = screener;
            Facility = facility;
            HospitalStatus = hospitalStatus;
            ScreeningStage = screeningStage;
            Notes = notes;
            Created = created;
        }

        public string Screener { get; set; }

        public string Facility { get; set; }

        public HospitalStatus? HospitalStatus { get; set; }

        public ScreeningStage? ScreeningStage { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Not nullable, so the parameterless constructor leaves it at default(DateTimeOffset).
        /// </summary>
        public DateTimeOffset Created { get; set; }
    }
}
