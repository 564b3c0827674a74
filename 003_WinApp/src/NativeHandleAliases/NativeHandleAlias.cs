namespace NativeHandleAliases
{
    /// <summary>
    /// This is the counterpart of NativeHandleWrapper, with an implicit conversion each way that
    /// copies the number unchanged. Creating one from nint needs an explicit cast, while turning it
    /// back into nint is implicit. ToString prints the number in hex with a "0x" prefix, so 255
    /// gives "0xFF". A negative value prints in two's complement at the process's pointer width, so
    /// -1 in a 64-bit process gives "0xFFFFFFFFFFFFFFFF".
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
    internal readonly struct NativeHandleAlias : global::System.IEquatable<global::NativeHandleAliases.NativeHandleAlias>
    {
        /// <summary>
        /// This is the only field, and equality and hashing use nothing else.
        /// </summary>
        internal readonly nint Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="NativeHandleAlias"/> struct.
        /// </summary>
        /// <param name="value">The raw value of the struct.</param>
        internal NativeHandleAlias(nint value) => this.Value = value;

        /// <summary>
        /// This is the same as default(NativeHandleAlias), with Value equal to zero.
        /// </summary>
        internal static NativeHandleAlias Null() => default;

        /// <summary>
        /// Only zero counts as null.
        /// </summary>
        internal bool IsNull() => this.Value == default;

        /// <summary>Gets the value as a <see cref="nint"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator nint(NativeHandleAliases.NativeHandleAlias value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::NativeHandleAliases.NativeHandleAlias"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static explicit operator NativeHandleAliases.NativeHandleAlias(nint value) => new NativeHandleAliases.NativeHandleAlias(value);

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are equal; <see langword="false"/>.</returns>
        public static bool operator ==(NativeHandleAliases.NativeHandleAlias left, NativeHandleAliases.NativeHandleAlias right) => left.Value == right.Value;

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are not equal; <see langword="false"/>.</returns>
        public static bool operator !=(NativeHandleAliases.NativeHandleAlias left, NativeHandleAliases.NativeHandleAlias right) => !(left == right);

        /// <inheritdoc/>
        public bool Equals(NativeHandleAliases.NativeHandleAlias other) => this.Value == other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is NativeHandleAliases.NativeHandleAlias other && this.Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => this.Value.GetHashCode();

        /// <summary>
        /// Returns the string representation of the value of this instance.
        /// </summary>
        public override string ToString() => $"0x{this.Value:X}";

        /// <summary>Gets the value as a <see cref="global::NativeHandleWrappers.NativeHandleWrapper"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator global::NativeHandleWrappers.NativeHandleWrapper(NativeHandleAliases.NativeHandleAlias value) => new global::NativeHandleWrappers.NativeHandleWrapper(value.Value);
    }
}
