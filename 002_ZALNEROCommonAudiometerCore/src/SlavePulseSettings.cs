/*
 * Pulse settings for a follower channel that reads almost every value from a master PulseSettings
 * and rejects writes with NotSupportedException. Only the delay time is its own. The tone switch
 * mode decides whether on and off times are swapped and which multi-pulse hardware mode is used.
 * The object passes itself to the base class as the settings source, so the base class's Update
 * reads these getters.
 */
using System;

namespace ZALNERO.Common.AudiometerCore {
	internal class SlavePulseSettings: PulseSettingsBase, GeneralHardware.Audiometer.IPulseSettings {
		#region Fields
		GeneralHardware.Audiometer.ToneSwitchMode toneSwitchMode;

		readonly PulseSettings master;
		#endregion

		#region Constructor
		public SlavePulseSettings(VirtualChannel virtualChannel, PulseSettings master)
			: base(virtualChannel) {
			this.master = master;
			// The base class reads pulseSettings in Update, so this must be set before any update
			// runs.
			pulseSettings = this;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Write-only; its value changes what OnTime, OffTime and GetPulseMode return.
		/// </summary>
		public GeneralHardware.Audiometer.ToneSwitchMode ToneSwitchMode { set { toneSwitchMode = value; } }

		public GeneralHardware.Audiometer.PulsePresentation PulsePresentation {
			get { return master.PulsePresentation; }
			set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
		}

		public GeneralHardware.Audiometer.PulseType PulseType {
			get { return master.PulseType; }
			set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
		}

		public int OnTime {
			// In Press3PulseOn with a multi-pulse presentation, the master's times are swapped:
			// master on 200 and off 300 give this channel on 300 and off 200.
			get { return toneSwitchMode == GeneralHardware.Audiometer.ToneSwitchMode.Press3PulseOn && IsMultiPulse ? master.OffTime : master.OnTime; }
			set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
		}

		public int OffTime {
			get { return toneSwitchMode == GeneralHardware.Audiometer.ToneSwitchMode.Press3PulseOn && IsMultiPulse ? master.OnTime : master.OffTime; }
			set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
		}

		public int PulseDelayTime {
			get { return delayTime; }
			set {
				// The value is stored in the base class's delayTime field, then the master is
				// asked to push the change to hardware if needed.
				delayTime = value;
				master.UpdateIfNecessary();
			}
		}

		public int PulseCount {
			get { return master.PulseCount; }
			set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
		}

		public int MinRandomOffTime {
			get { return master.MinRandomOffTime; }
			set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
		}

		public int MaxRandomOffTime {
			get { return master.MaxRandomOffTime; }
			set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
		}

		public double AmPulseLevel {
			get { return master.AmPulseLevel; }
			set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
		}

		public bool AmPulseOn {
			get { return master.AmPulseOn; }
			set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
		}
		#endregion

		#region Hardware
		public override bool IsMultiPulse {
			get {
				// Both multi-pulse presentations count, which also makes the on/off swap and pulse
				// counting apply.
				return master.PulsePresentation == GeneralHardware.Audiometer.PulsePresentation.MultiPulse ||
					master.PulsePresentation == GeneralHardware.Audiometer.PulsePresentation.MultiPulseMasking;
			}
		}

		protected override HardwareControl.Audiometer.PulseMode GetPulseMode() {
			switch (master.PulsePresentation) {
				case GeneralHardware.Audiometer.PulsePresentation.Continuous:
					return HardwareControl.Audiometer.PulseMode.Continuous;
				case GeneralHardware.Audiometer.PulsePresentation.Pulse:
					return HardwareControl.Audiometer.PulseMode.Pulse;
				case GeneralHardware.Audiometer.PulsePresentation.MultiPulse:
				case GeneralHardware.Audiometer.PulsePresentation.MultiPulseMasking:
					// Both multi-pulse presentations map to MultiPulseOn under Press3PulseOn and
					// to MultiPulse otherwise.
					return toneSwitchMode == GeneralHardware.Audiometer.ToneSwitchMode.Press3PulseOn ?
						HardwareControl.Audiometer.PulseMode.MultiPulseOn :
						HardwareControl.Audiometer.PulseMode.MultiPulse;
				default:
					// Reached for any presentation value not listed above.
					throw new ArgumentException("Pulse presentation unknown.");
			}
		}
		#endregion
	}
}
