using DRATELIO.Common.TestData.Enums;
using System;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Abr
{
    /// <summary>
    /// Represents the base-values-class of a abr measurement.
    /// </summary>
    [Serializable]
    public class AuditoryBrainstemResponse
    {
        /// <summary>
        /// Gets/sets the ear side.
        /// </summary>
        public EarSide EarSide { get; set; }

        /// <summary>
        /// Gets/sets the transducer.
        /// </summary>
        public TransducerType Transducer { get; set; }

        /// <summary>
        /// Gets/sets the type of the stimulus.
        /// </summary>
        public AbrStimulusType StimulusType { get; set; }

        /// <summary>
        /// Gets/sets the stimulus level.
        /// </summary>
        public uint StimulusLevel { get; set; }

        /// <summary>
        /// Gets/sets the resolutions of the voltage-amplitude-parameters of the response sweep.
        /// </summary>
        [XmlIgnore]
        public float AmplitudeResolution { get; set; }

        /// <summary>
        /// Gets/sets the sampling rate.
        /// </summary>
        [XmlIgnore]
        public float SamplingRate { get; set; }

        /// <summary>
        /// Gets/sets the stimulus rate.
        /// </summary>
        [XmlIgnore]
        public float StimulusRate { get; set; }

        /// <summary>
        /// Gets/sets the samples per sweep.
        /// </summary>
        [XmlIgnore]
        public uint SamplesPerSweep { get; set; }

        /// <summary>
        /// Gets/sets the samples per epoch.
        /// </summary>
        [XmlIgnore]
        public uint SamplesPerEpoch { get; set; }

        /// <summary>
        /// Gets/sets the artifacts threshold.
        /// </summary>
        public uint ArtifactsThreshold { get; set; }

        /// <summary>
        /// Gets/sets the artifact rejection level.
        /// </summary>
        public int ArtifactRejectionLevel { get; set; }

        /// <summary>
        /// Gets/sets the count clean answers.
        /// </summary>
        public uint CountCleanAnswers { get; set; }

        /// <summary>
        /// Gets/sets the count artifacts.
        /// </summary>
        public uint CountArtifacts { get; set; }

        /// <summary>
        /// Gets/sets the result.
        /// </summary>
        public MeasurementStatus Result { get; set; }

        /// <summary>
        /// Gets/sets the reason for incomplete outcome.
        /// </summary>
        public ReasonForIncompleteOutcome? ReasonForIncompleteOutcome { get; set; }

        /// <summary>
        /// Gets/sets the start impedance.
        /// </summary>
        public Impedance StartImpedance { get; set; }

        /// <summary>
        /// Gets/sets the mains noise.
        /// </summary>
        public float MainsNoise { get; set; }

        /// <summary>
        /// Gets/sets the duration.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Gets/sets the impedance test duration.
        /// </summary>
        public int ImpedanceTestDuration { get; set; }

        /// <summary>
        /// Gets/sets a value indicating whether test time is reduced.
        /// </summary>
        public bool ReducedTestTime { get; set; }

        /// <summary>
        /// Gets/sets a value indicating whether this test started with a warning.
        /// </summary>
        public bool StartedWithPowerConnectionWarning { get; set; }

        /// <summary>
        /// Gets/sets the points of the measurement.
        /// </summary>
        public AbrPoint[] Points { get; set; }

        /// <summary>
        /// Gets the calculated percentage of artifacts.
        /// </summary>
        public int ArtifactsInPercentage => (CountArtifacts + CountCleanAnswers == 0) ? 0 : (int)(CountArtifacts * 100 / (CountArtifacts + CountCleanAnswers));
    }
}
