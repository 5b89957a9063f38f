using System;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// Delegate for the NewThresshold event of speech measurements.
    /// </summary>
    /// <param name="intensity">The heard intensity.</param>
    public delegate void NewSpeechThressholdDelegate(double intensity, double maskedIntensity, int score, int words, int status);
}
