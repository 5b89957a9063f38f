/*
 * Records from one of the inputs that GetAvailableInputs lists into DataStream, with Start and
 * Stop bracketing the recording and Level as a setting. VuMeterActivated is a switch that sits
 * beside the VuMeterDataReady event, which carries double values.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System.Collections.Generic;
    using System.IO;

    public delegate void VuMeterDataDelegate(double data);
   
    public interface IRecorder
    {
        IList<string> GetAvailableInputs();

        string Input { get; set; }

        Stream DataStream { get; set; }

        int Level { get; set; }

        void Start();

        void Stop();

        bool VuMeterActivated { get; set; }

        event VuMeterDataDelegate VuMeterDataReady;
    }
}
