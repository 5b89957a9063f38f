/*
 * Tracks the patient's response button. While the shared ActiveState is active, it receives
 * PatientResponse events from the device and turns each into a pressed or released state. Only
 * real changes are reported, through both Changed and PropertyChanged.
 */
using Seldavex.Common.HardwareTools.Models;
using Seldavex.Hardware.TeslaHardware.Communication;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.StandardCommunication;
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Seldavex.Hardware.TeslaHardware.Audiometer
{
    internal class SinglePatientResponse : ISinglePatientResponse, INotifyPropertyChanged
    {
        private readonly CommunicationHelper communicationHelper;
        public event Action<bool> Changed = _ => { };
        private bool isPressed;

        public SinglePatientResponse(CommunicationHelper communicationHelper, ActiveState activeState)
        {
            this.communicationHelper = communicationHelper;
            activeState.Changed += OnRunningChanged;
        }

        private void OnPatientResponse(Parameters parameters)
        {
            // Only a byte value of 2 counts as pressed; every other value counts as released.
            var newValue = parameters.ReadByte() == 2;
            // Repeated reports of the same state are dropped, so Changed fires once per
            // transition.
            if (IsPressed == newValue) return;
            IsPressed = newValue;
            Changed(newValue);
        }

        public bool IsPressed
        {
            get => isPressed;
            private set
            {
                if (value == isPressed) return;
                isPressed = value;
                OnPropertyChanged(nameof(IsPressed));
            }
        }

        /// <summary>
        /// Subscribes while active and removes the receiver otherwise, so button events are ignored
        /// while inactive.
        /// </summary>
        public void OnRunningChanged(bool running)
        {
            if (running)
                communicationHelper.SetEventReceiver(Event.PatientResponse, OnPatientResponse);
            else
                communicationHelper.RemoveEventReceiver(Event.PatientResponse);
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
