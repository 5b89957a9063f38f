namespace DRATELIO.Common.TestData.FileIntegration.Enums;

/// <summary>
/// The hospital status of the patient.
/// </summary>
public enum HospitalStatus
{
    /// <summary>
    /// The hospital status is not specified.
    /// </summary>
    Unspecified,

    /// <summary>
    /// The patient is an inpatient.
    /// </summary>
    Inpatient,

    /// <summary>
    /// The patient is an outpatient.
    /// </summary>
    Outpatient,

    /// <summary>
    /// The patient receives a home visit.
    /// </summary>
    HomeVisit
}
