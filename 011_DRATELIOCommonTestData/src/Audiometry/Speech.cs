using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read Freiburger instances wherever a Speech is
    /// declared.
    /// </summary>
    [XmlInclude(typeof(Freiburger))]
    public class Speech : AudiometryBase
    {
        /// <summary>
        /// Speech draws bone curves solid by default, while Tone uses dashed.
        /// </summary>
        public Speech()
        {
            this.BoneLineStyle = BCLineStyleEnum.Solid;
        }
        /// <summary>
        /// Gets or sets the scores of a speech test.
        /// </summary>
        /// <value>
        /// The scores.
        /// </value>
        public Score[] Scores { get; set; }

        /// <summary>
        /// Gets or sets the level unit.
        /// </summary>
        /// <value>
        /// The level unit.
        /// </value>
        public LevelUnit LevelUnit { get; set; }

        #region Methods

        /// <summary>
        /// Updates the specified device configuration.
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration.</param>
        public override void UpdateFrom(IDeviceConfiguration deviceConfiguration)
        {
            base.UpdateFrom(deviceConfiguration);

            // A null setting in the configuration falls back to the speech defaults, one audiogram
            // and a solid bone line, overriding whatever the base update left.
            this.DisplayType = deviceConfiguration.DisplayType ?? DisplayTypeEnum.OneAudiogram;
            this.BoneLineStyle = deviceConfiguration.BoneLineStyle ?? BCLineStyleEnum.Solid;
        }

        #endregion
    }
}
