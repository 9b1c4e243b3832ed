using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Specifies the null state of a value or expression
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter | AttributeTargets.Event | AttributeTargets.Class,
        AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Initializes an instance of the <see cref="NullableAttribute"/> class.
        /// </summary>
        /// <param name="flag">
        /// Reserved for compiler use.
        /// Holds a <see cref="Byte"/> value that signifies a nullable state of <see langword="null"/>.
        /// </param>
        public NullableAttribute(byte flag) =>
            NullableFlags = new byte[] { flag };

        /// <summary>
        /// Initializes an instance of the <see cref="NullableAttribute"/> class.
        /// </summary>
        /// <param name="flags">
        /// Reserved for compiler use.
        /// Holds a <see cref="Byte"/> array that signifies a nullable state of either <see langword="null"/>,
        /// <see langword="notnull"/>, or <see langword="oblivious"/>.
        /// </param>
        public NullableAttribute(byte[] flags) => NullableFlags = flags;

        /// <summary>
        /// The nullable state of the type and each of its type arguments, in order.
        /// </summary>
        public readonly byte[] NullableFlags;
    }
}
