/*
 * Tracks one patient response input as a pressed or released flag. The left instance reacts to the
 * handset going down or up, the right one to the response button being pressed or released, and
 * other responses are ignored. It listens to the hardware only while the audiometer is running,
 * subscribing and unsubscribing through the running-changed delegate it joins at construction.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.AudiometerCore.Annotations;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
	internal sealed class SinglePatientResponse : ISinglePatientResponse, INotifyPropertyChanged
	{
		public event Action<bool> Changed = i => { };
		/// <summary>
		/// Both events start with empty handlers, so they can be invoked without null checks.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged = (i, j) => { };

		private readonly IAudiometerControl audiometerControl;
		private readonly Func<PatientResponse, bool?> patientResponseEvaluator;
		private bool isPressed;

		public SinglePatientResponse(bool isLeft, IAudiometerControl audiometerControl, ref Action<bool> onRunningChanged)
		{
			this.audiometerControl = audiometerControl;
			onRunningChanged += OnRunningChanged;
			// The evaluator is picked once. The cast gives the conditional operator a common type
			// for the two method groups.
			patientResponseEvaluator = isLeft ? (Func<PatientResponse, bool?>)OnControlPatientResponseLeft : OnControlPatientResponseRight;
		}

		private void OnRunningChanged(bool running)
		{
			// Subscription follows running transitions; a second true in a row would subscribe
			// again.
			if(running)
				audiometerControl.OnPatientResponse += OnControlPatientResponse;
			else
				audiometerControl.OnPatientResponse -= OnControlPatientResponse;
		}

		private void OnControlPatientResponse(PatientResponse response)
		{
			var boolResponse = patientResponseEvaluator(response);
			if (!boolResponse.HasValue)
				return;

			var newIsPressed = boolResponse.Value;
			IsPressed = newIsPressed;
			// Changed fires for every recognised response, even a repeat of the current state,
			// while PropertyChanged fires only when the flag flips.
			Changed(newIsPressed);
		}

		private static bool? OnControlPatientResponseLeft(PatientResponse response)
		{
			switch (response)
			{
				// Handset down counts as pressed.
				case PatientResponse.HandSetDown:
					return true;
				case PatientResponse.HandSetUp:
					return false;
				default:
					return null;
			}
		}

		private static bool? OnControlPatientResponseRight(PatientResponse response)
		{
			switch (response)
			{
				case PatientResponse.ResponseButtonPressed:
					return true;
				case PatientResponse.ResponseButtonReleased:
					return false;
				default:
					return null;
			}
		}

		public bool IsPressed
		{
			get { return isPressed; }
			private set
			{
				if (value == isPressed)
					return;

				isPressed = value;
				OnPropertyChanged("IsPressed");
			}
		}

		[NotifyPropertyChangedInvocator]
		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
