namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using ZALNERO.Common.GeneralHardware.Audiometer;

    /// <summary>Defines the two HUD styles that can be used.</summary>
    public enum HudStyle
    {
        /// <summary>Old style (Audiometer)</summary>
        /// <remarks>one OPERATION LED is on the left side between the OUTPUT TRANSDUCER LED's</remarks>
        /// <remarks>and often used outputs and one STIMULATION LED is in the upper right corner</remarks>
        Old,

        /// <summary>Medical Style</summary>
        /// <remarks>Newer style; displays the fields with naming conventions based on international norms.</remarks>
        /// <remarks> Also has LED indicators in the lower left, that are replacements for the LED indicators</remarks>
        /// <remarks>that previously were located inside the output switch pushbuttons.</remarks>
        Standard
    }

    /// <summary>Interface to the HUD of the device; used mainly for the Audiometer.</summary>
    /// <remarks>manages HUD style and settings</remarks>
    /// <remarks>manages patient response monitoring</remarks>
    public interface IHud
    {
        /// <summary>Gets or sets the style of the HUD LED's.</summary>
        HudStyle Style { get; set; }
        /// <summary>Turns LED's on and off.</summary>
        bool Shown { get; set; }
        /// <summary>Holds the Frequency readout value.</summary>
        int Frequency { get; set; }
        /// <summary>Holds the SNR readout value.</summary>
        double SNR { get; set; }
        /// <summary>Holds the audible ch1 speechbar.</summary>
        int LevelRight { get; set; }
        /// <summary>Holds the audible ch2 speechbar.</summary>
        int LevelLeft { get; set; }
        /// <summary>Holds the speech recognition percentage.</summary>
        int SpeechScore { get; set; }
        /// <summary>Holds total amount of words shown to the patient during SRT measurement.(Medical HUD)</summary>
        int SpeechWordCount { get; set; }
        /// <summary>Dampens the audible ch1 speechbar.</summary>
        bool HlsDampningCh1 { get; set; }
        /// <summary>Dampens the audible ch2 speechbar.</summary>
        bool HlsDampningCh2 { get; set; }
        /// <summary>Set the input led's</summary>
        PatientResponse PatientResponse { set; }
        /// <summary>Enables/Disables output led's</summary>
        bool SoundOnCh1 { get; set; }
        /// <summary>Enables/Disables output led's</summary>
        bool SoundOnCh2 { get; set; }
        /// <summary>Input led's can be replaced by this; used in old code to show speech or level too high</summary>
        bool ExtendedRangeCh1 { set; }
        /// <summary>Input led's can be replaced by this; used in old code to show speech or level too high</summary>
        bool ExtendedRangeCh2 { set; }
        /// <summary>Descriptor bar display for masking levels</summary>
        string LowerDescriptorCh1 { set; }
        /// <summary>Descriptor bar display for masking levels</summary>
        string LowerDescriptorCh2 { set; }
    }
}
