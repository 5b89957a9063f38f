/*
 * ASSR session contract. Subtests described by ASSRSubTestSetup are added, removed, stopped or
 * given more time, and progress arrives through NewTestValue, SubTestStarted, SubTestStopped and
 * NewRMSValue. Raw data flows through NewRawData under StartRawDataMonitor and StopRawDataMonitor,
 * and minimum and maximum level ranges are queried per ear and stimulus.
 */
using System;
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.ABRIS;
using ZALNERO.Common.GeneralHardware.Attributes;
using ZALNERO.Common.GeneralHardware.Common;

namespace ZALNERO.Common.GeneralHardware.ASSR
{
    public interface IASSRMeasurement : IMeasurement
    {
        void AddNewSubTest(ASSRSubTestSetup subTestData);
        void RemoveSubtest(ASSRSubTestSetup subTestData);

        // Stops subtest.
        void StopSubTest(ASSRSubTestSetup subTestData);

        // Only pause the test and show it.
        void Pause();

        // Used for extending test time in extended mode.
        void ExtendTestTime(ASSRSubTestSetup subTestData, Double newMaxTestTime);

        // Gets the original setup of the subtests. So that the client can check and show them from this info.
        IEnumerable<ASSRSubTestSetup> GetAllSubTestData();

        /// <summary>
        /// Unlike GetAllSubTestData, returns only the subtests currently running.
        /// </summary>
        IEnumerable<ASSRSubTestSetup> GetRunningSubTestData();

        Double GetMinimumAcceptedLevelRange(Ear earside, ASSRStimulus assrStimulus);
        Double GetMaximumAcceptedLevelRange(Ear earside, ASSRStimulus assrStimulus);

        // This is used for the clients knowledge to know which transducers to ask the controller which transducer is connected.
        IEnumerable<Common.TransducerType> SupportedTransducers();

        // This event is super secret as only one client is allowed to get this to save bandwidth.
        event RawDataDelegate NewRawData;

        void StartRawDataMonitor();
        void StopRawDataMonitor();

        event NewTestValueDelegate NewTestValue;
        event SubTestStartDelegate SubTestStarted;
        /// <summary>
        /// Reuses NewTestValueDelegate, so a stop reports value, residual noise, time and an
        /// ASSRTestStatus, just like a new value.
        /// </summary>
        event NewTestValueDelegate SubTestStopped;
        event SessionRMSValueDelegate NewRMSValue;

    }

    /// <summary>
    /// testStatus holds ASSRTestStatus bits, such as TimeStopped or UserStopped.
    /// </summary>
    public delegate void NewTestValueDelegate(ASSRSubTestSetup subTestData, Double testValue, Double residualNoise, Double time, ASSRTestStatus testStatus);
    public delegate void NewImpedanceMeasurementDelegate( Double a1, Double r1, Double a2, Double r2, Double ground );
    public delegate void SubTestStartDelegate(ASSRSubTestSetup subTestData);
    public delegate void RawDataDelegate(Ear earSide, double[] data, NoiseState noiseState);
    public delegate void SessionRMSValueDelegate(Double rmdValue);
}
