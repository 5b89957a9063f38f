namespace DRATELIO.Common.TestData.FileIntegration.Enums;

/// <summary>
/// The conducted screening stage.
/// </summary>
public enum ScreeningStage
{
    /// <summary>
    /// There is no screening stage specified.
    /// </summary>
    None,

    /// <summary>
    /// First screening stage.
    /// </summary>
    Stage1,

    /// <summary>
    /// Second screening stage.
    /// </summary>
    Stage2,

    /// <summary>
    /// Third screening stage.
    /// </summary>
    Stage3
}
