/*
 * Tracks, for two channels, whether each stimulus is on and whether each channel is in interrupter
 * or presenter mode. Index 0 is channel 1 and index 1 is channel 2. The public properties read and
 * write the internal arrays, which are marked XmlIgnore so that serialization goes through the
 * properties. Every instance, copies included, takes a new Generation from a process-wide counter,
 * and Equals leaves Generation out.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using ZALNERO.Common.GeneralHardware.Audiometer;


namespace Dratelio.Paris.InterfaceTypes
{
  public class StimulusPresentationModel : IEquatable<StimulusPresentationModel>
  {
    private static readonly object syncRoot = new object();
    private static int generationCounter = 0;

    public int Generation { get; }

    [XmlIgnore]
    internal readonly bool[] InterrupterMode = new bool[2];

    [XmlIgnore]
    internal readonly bool[] StimulusOn = new bool[2];

    public bool Channel1IsInInterrupter
    {
      get { return InterrupterMode[0]; }
      set { InterrupterMode[0] = value; }
    }

    public bool Channel2IsInInterrupter
    {
      get { return InterrupterMode[1]; }
      set { InterrupterMode[1] = value; }
    }

    public bool Channel1StimulusOn
    {
      get { return StimulusOn[0]; }
      set { StimulusOn[0] = value; }
    }

    public bool Channel2StimulusOn
    {
      get { return StimulusOn[1]; }
      set { StimulusOn[1] = value; }
    }

    public StimulusPresentationModel()
    {
      lock (syncRoot)
      {
        // The lock makes the read and the increment a single step, so concurrent constructions
        // never share a Generation.
        Generation = generationCounter++;
      }
    }

    public StimulusPresentationModel(StimulusPresentationModel other, bool swapChannels = false)
      : this()
    {
      Array.Copy(other.InterrupterMode, InterrupterMode, InterrupterMode.Length);
      Array.Copy(other.StimulusOn, StimulusOn, InterrupterMode.Length);
      // Reversing both arrays exchanges the channels: channel 1 on with channel 2 off becomes
      // channel 1 off with channel 2 on, and the interrupter flags move the same way.
      if (swapChannels)
      {
        Array.Reverse(StimulusOn);
        Array.Reverse(InterrupterMode);
      }
    }

    public bool Equals(StimulusPresentationModel other)
    {
      return other != null
        && InterrupterMode.SequenceEqual(other.InterrupterMode)
        && StimulusOn.SequenceEqual(other.StimulusOn);
    }

    public override string ToString()
    {
      return string.Format("CH1: {0,3} {1,13}   CH2: {2,3} {3,13} {4,5}",
                           StimulusOn[0] ? "On" : "Off",
                           InterrupterMode[0] ? "(Interrupter)" : "(Presenter)",
                           StimulusOn[1] ? "On" : "Off",
                           InterrupterMode[1] ? "(Interrupter)" : " (Presenter)",
                           Generation);
    }

    /// <summary>
    /// Clears both flags on both channels but keeps Generation.
    /// </summary>
    internal void Reset()
    {
      for (var i = 0; i < 2; i++)
      {
        InterrupterMode[i] = false;
        StimulusOn[i] = false;
      }
    }

    /// <summary>
    /// Builds a new array on each call, casting 1 for a channel in interrupter mode and 0
    /// otherwise, in channel order.
    /// </summary>
    internal ToneSwitchMode[] ToneSwitchModes
    {
      get { return new ToneSwitchMode[] { (ToneSwitchMode)(InterrupterMode[0] ? 1 : 0), (ToneSwitchMode)(InterrupterMode[1] ? 1 : 0) }; }
    }
  }
}
