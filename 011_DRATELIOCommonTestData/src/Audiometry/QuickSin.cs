using DRATELIO.Common.TestData.Enums;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// This class represents a Quick Sound-in-Noise test.
    /// </summary>
    public class QuickSin : AudiometryBase
    {
        /// <summary>
        /// A Quick Sound-in-Noise test is shown as a table, and its measurement type and masking
        /// signal stay Undefined until a caller sets them.
        /// </summary>
        public QuickSin()
        {
            this.DisplayType = DisplayTypeEnum.Table;
            this.MeasurementType = SubMeasurementTypesEnum.Undefined;
            this.SignalTypeMasking = InputTypesEnum.Undefined;
        }
        /// <summary>
        /// The fixed level (offset from the masker level).
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// The level unit, HL.
        /// </summary>
        public LevelUnit LevelUnit => LevelUnit.HL;

        /// <summary>
        /// The fixed signal-to-noise-ratio (SNR loss).
        /// </summary>
        public double SnrLoss { get; set; }

        /// <summary>
        /// The type of stimulation (signal).
        /// </summary>
        /// <value>
        /// The type of the signal.
        /// </value>
        public InputTypesEnum SignalType { get; set; }

        /// <summary>
        /// Gets or sets the name of the test group.
        /// </summary>
        /// <value>
        /// The name of the test group.
        /// </value>
        public string TestGroupName { get; set; }
        }
}
