namespace DRATELIO.Common.TestData.FileIntegration.Enums;

/// <summary>
/// The sex of the patient.
/// </summary>
public enum IntegrationSex
{
    /// <summary>
    /// The gender is unknown.
    /// </summary>
    Unknown,

    /// <summary>
    /// The patient is male.
    /// </summary>
    Male,

    /// <summary>
    /// The patient is female.
    /// </summary>
    Female,

    Undefined = Unknown
}
