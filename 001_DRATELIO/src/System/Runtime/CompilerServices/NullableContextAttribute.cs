using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Specifies the null state of any reference-type values or expressions for the attributed program construct.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Method |
        AttributeTargets.Struct,
        AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        ///<summary>
        /// Initializes an instance of the <see cref="NullableContextAttribute"/> class.
        ///</summary>
        ///<param name="flag">
        /// Reserved for compiler use.
        /// Specifies the null state of any reference-type values or expressions for the attributed program construct.
        /// </param>
        public NullableContextAttribute(byte flag) => Flag = flag;

        /// <summary>
        /// The nullable state that applies to the program construct.
        /// </summary>
        public readonly byte Flag;
    }
}
