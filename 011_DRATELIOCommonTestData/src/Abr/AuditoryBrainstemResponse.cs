using System;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Abr
{
    /// <summary>
    /// The complete ABR test result.
    /// </summary>
    [Serializable]
    public class AuditoryBrainstemResponse
    {
        /// <summary> 
        /// Gets or sets the ear side. 
        /// </summary>
        public EarSide EarSide { get; set; }

        /// <summary> 
        /// Gets or sets the transducer type. 
        /// </summary>
        public TransducerType Transducer { get; set; }

        /// <summary> 
        /// Gets or sets the stimulus type. 
        /// </summary>
        public AbrStimulusType StimulusType { get; set; }

        /// <summary> 
        /// Gets or sets the stimulus level. 
        /// </summary>
        public uint StimulusLevel { get; set; }
        
        /// <summary>
        /// Gets or sets the amplitude resolution
        /// </summary>
        [XmlIgnore]
        public float AmplitudeResolution { get; set; }

        /// <summary>
        /// Gets or sets the sampling rate
        /// </summary>
        [XmlIgnore]
        public float SamplingRate { get; set; }

        /// <summary>
        /// Gets or sets the stimulus rate
        /// </summary>
        [XmlIgnore]
        public float StimulusRate { get; set; }

        /// <summary>
        /// Gets or sets the sweeps
        /// </summary>
        [XmlIgnore]
        public uint SamplesPerSweep { get; set; }

        /// <summary>
        /// Gets or sets the samples per epoch
        /// </summary>
        [XmlIgnore]
        public uint SamplesPerEpoch { get; set; }
        
        /// <summary>
        /// Gets or sets the threshold for artifacts detection.
        /// </summary>
        public uint ArtifactsThreshold { get; set; }

        /// <summary> 
        /// Gets the artifact rejection level.
        /// </summary>
        public int ArtifactRejectionLevel { get; set; }

        /// <summary>
        /// Gets or sets the count of clean answers.
        /// </summary>
        public uint CountCleanAnswers { get; set; }

        /// <summary>
        /// Gets or sets the count of artifacts.
        /// </summary>
        public uint CountArtifacts { get; set; }

        /// <summary> 
        /// Gets or sets the result. 
        /// </summary>
        public MeasurementStatus Result { get; set; }

        /// <summary> 
        /// Gets or sets the reason for incomplete outcome. 
        /// </summary>
        public ReasonForIncompleteOutcome? ReasonForIncompleteOutcome { get; set; }

        /// <summary>
        /// Gets or sets the start impedance.
        /// </summary>
        public Impedance StartImpedance { get; set; }

        /// <summary>
        /// Gets or sets the mains noise.
        /// </summary>
        public float MainsNoise { get; set; }

        /// <summary> 
        /// Gets or sets the duration of the ABR test in milliseconds.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Gets or sets the duration of the impedance test in seconds.
        /// </summary>
        public int ImpedanceTestDuration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the test duration was reduced.
        /// </summary>
        public bool ReducedTestTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether started with power connection warning.
        /// </summary>
        public bool StartedWithPowerConnectionWarning { get; set; }

        /// <summary> 
        /// Gets or sets the points. 
        /// </summary>
        public AbrPoint[] Points { get; set; }

        /// <summary>
        /// Gets the percentage of artifacts.
        /// </summary>
        public int ArtifactsInPercentage => this.CountArtifacts + this.CountCleanAnswers == 0
            ? 0
            : (int)(this.CountArtifacts * 100 / (this.CountArtifacts + this.CountCleanAnswers));
    }
}
