using System;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// Holds the per-ear pure tone averages for phone, insert phone and bone conduction. Every
    /// value is nullable, so a missing average stays distinct from an average of zero.
    /// </summary>
    public class PureToneAverages
    {
        #region Properties

        /// <summary>
        /// Gets or sets the PTA air left.
        /// </summary>
        /// <value>
        /// The PTA phone left.
        /// </value>
        public double? PhoneLeft { get; set; }

        /// <summary>
        /// Gets or sets the PTA air right.
        /// </summary>
        /// <value>
        /// The PTA phone right.
        /// </value>
        public double? PhoneRight { get; set; }

        /// <summary>
        /// Gets or sets the PTA air left.
        /// </summary>
        /// <value>
        /// The PTA insert phone left.
        /// </value>
        public double? InsertPhoneLeft { get; set; }

        /// <summary>
        /// Gets or sets the PTA air right.
        /// </summary>
        /// <value>
        /// The PTA insert phone right.
        /// </value>
        public double? InsertPhoneRight { get; set; }

        /// <summary>
        /// Gets or sets the PTA bone left.
        /// </summary>
        /// <value>
        /// The PTA bone left.
        /// </value>
        public double? BoneLeft { get; set; }

        /// <summary>
        /// Gets or sets the PTA bone right.
        /// </summary>
        /// <value>
        /// The PTA bone right.
        /// </value>
        public double? BoneRight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [PTA is extended].
        /// </summary>
        /// <value>
        /// A value indicating whether [PTA is extended].
        /// </value>
        public bool? IsCalculationExtended { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has any PTA data.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has any PTA data; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool HasAnyData => this.HasData(EarSide.Left) || this.HasData(EarSide.Right);

        /// <summary>
        /// Gets an empty instance.
        /// </summary>
        [XmlIgnore]
        public static PureToneAverages Null => new PureToneAverages();
        #endregion

        #region Methods

        /// <summary>
        /// Checks if a PTA was filled with values for the given EarSide.
        /// </summary>
        /// <param name="earSide">The EarSide.</param>
        /// <returns>
        ///   <c>true</c> if there are PTA values for the given EarSide.
        /// </returns>
        public bool HasData(EarSide earSide)
        {
            // Left and Right count an ear as filled if any of its three conduction values is set.
            // Both defers to HasAnyData, which asks Left and Right in turn, so it never recurses
            // back into this case.
            switch (earSide)
            {
                case EarSide.Left:
                    return this.PhoneLeft.HasValue || this.InsertPhoneLeft.HasValue || this.BoneLeft.HasValue;
                case EarSide.Right:
                    return this.PhoneRight.HasValue || this.InsertPhoneRight.HasValue || this.BoneRight.HasValue;
                case EarSide.Both:
                    return this.HasAnyData;
                // Binaural has no averages of its own here, so it is rejected rather than read as
                // Both.
                case EarSide.Binaural:
                    throw new System.ComponentModel.InvalidEnumArgumentException("This is an invalid enum value here!");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Gets the pure tone average value for the specified <see cref="ConductionTypes"/> and <see cref="EarSide"/>.
        /// </summary>
        /// <param name="conductionType">Type of the conduction.</param>
        /// <param name="earSide">The ear side.</param>
        /// <returns> the pure tone average value for the specified <see cref="ConductionTypes"/> and <see cref="EarSide"/>. </returns>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public double? GetValue(ConductionTypes conductionType, EarSide earSide)
        {
            // Only Left and Right resolve to a value. Both, Binaural or an unlisted conduction
            // type falls through the switch to the exception below.
            switch (conductionType)
            {
                case ConductionTypes.AC:
                    if (EarSide.Left == earSide)
                    {
                        return this.PhoneLeft;
                    }
                    if (EarSide.Right == earSide)
                    {
                        return this.PhoneRight;
                    }
                    break;
                case ConductionTypes.IP:
                    if (EarSide.Left == earSide)
                    {
                        return this.InsertPhoneLeft;
                    }
                    if (EarSide.Right == earSide)
                    {
                        return this.InsertPhoneRight;
                    }
                    break;
                case ConductionTypes.BC:
                    if (EarSide.Left == earSide)
                    {
                        return this.BoneLeft;
                    }
                    if (EarSide.Right == earSide)
                    {
                        return this.BoneRight;
                    }
                    break;
            }

            // Reached for any pairing that has no stored value, so callers must pass a single ear
            // and one of AC, IP or BC.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Resets this instance to its default values.
        /// </summary>
        public void Reset()
        {
            // Clears every nullable field, which makes HasAnyData false afterwards.
            this.PhoneLeft = null;
            this.PhoneRight = null;
            this.InsertPhoneLeft = null;
            this.InsertPhoneRight = null;
            this.BoneLeft = null;
            this.BoneRight = null;
            this.IsCalculationExtended = null;
        }
        #endregion
    }
}
