using System;
using System.Collections.Generic;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.AudiometryControlLib.Interfaces
{
    public interface IAudiometerAdapter
    {
        event EventHandler<bool> ConnectionChanged;
        event EventHandler<(int, double)> ToneChanged;
        event EventHandler<(bool, bool)> PresentationChanged;
        event EventHandler<bool> ResponseChanged;
        event EventHandler<EarSide> EarSideChanged;
        event EventHandler<SignalTypeEnum> SignalTypeChanged;

        IEnumerable<SignalTypeEnum> SupportedSignalTypes { get; }
        bool ShowEarSidesInterchanged { get; }

        void SetTone((int frequency, double hearingLevel) tone);
        void SetTonePresentation((bool pulsed, bool triggered) presentation);
        void SwitchEarSide();
        void SetSignalType(SignalTypeEnum signalType);
    }
}
