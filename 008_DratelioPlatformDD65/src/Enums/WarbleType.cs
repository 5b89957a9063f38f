namespace Dratelio.Platform.DD65.Enums
{
    /// <summary>
    /// Warble waveform shapes, each mapped to the device's warble type.
    /// </summary>
    public enum WarbleType
    {
        Sinus,
        Triangle,
        Square
    }
}
