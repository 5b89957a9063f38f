/*
 * Defines an audiometer adapter contract. Events report changes to connection, tone, presentation
 * (tone and warble flags), response, ear side and signal type. The methods set the tone, the
 * presentation or the signal type, or switch the ear side.
 */
using System;
using System.Collections.Generic;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.AudiometryControlLib.Interfaces
{
    public interface IAudiometerAdapter
    {
        event EventHandler<bool> ConnectionChanged;
        event EventHandler<(int frequency, double hearingLevel)> ToneChanged;
        event EventHandler<(bool tone, bool warble)> PresentationChanged;
        event EventHandler<bool> ResponseChanged;
        event EventHandler<EarSide> EarSideChanged;
        event EventHandler<SignalTypeEnum> SignalTypeChanged;

        IEnumerable<SignalTypeEnum> SupportedSignalTypes { get; }
        bool ShowEarSidesInterchanged { get; }

        void SetTone((int frequency, double hearingLevel) tone);
        void SetTonePresentation((bool tone, bool warble) presentation);
        void SwitchEarSide();
        void SetSignalType(SignalTypeEnum signalType);
    }
}
