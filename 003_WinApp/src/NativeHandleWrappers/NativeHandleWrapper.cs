namespace NativeHandleWrappers
{
    /// <summary>
    /// This type mirrors HANDLE and adds an implicit conversion to NativeHandleAlias.
    /// NativeHandleAlias converts back implicitly, so a value passes between the two types without
    /// a cast and the number is kept unchanged. Equality only compares two values of the same type,
    /// so convert one side before comparing across the pair. Creating one from nint still needs an
    /// explicit cast.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
    internal readonly struct NativeHandleWrapper : global::System.IEquatable<global::NativeHandleWrappers.NativeHandleWrapper>
    {
        /// <summary>
        /// The raw value of this <see cref="NativeHandleWrapper"/>.
        /// </summary>
        internal readonly nint Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="NativeHandleWrapper"/> struct.
        /// </summary>
        /// <param name="value">The raw value.</param>
        internal NativeHandleWrapper(nint value) => this.Value = value;

        /// <summary>
        /// This is the same as default(NativeHandleWrapper), with Value equal to zero; it is the
        /// value IsNull reports as null.
        /// </summary>
        internal static NativeHandleWrapper Null() => default;

        /// <summary>
        /// Only exactly zero is null, so a negative or otherwise odd number still counts as set.
        /// </summary>
        internal bool IsNull() => this.Value == default;

        /// <summary>Gets the value as a <see cref="nint"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator nint(NativeHandleWrappers.NativeHandleWrapper value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::NativeHandleWrappers.NativeHandleWrapper"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static explicit operator NativeHandleWrappers.NativeHandleWrapper(nint value) => new NativeHandleWrappers.NativeHandleWrapper(value);

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are equal; <see langword="false"/>.</returns>
        public static bool operator ==(NativeHandleWrappers.NativeHandleWrapper left, NativeHandleWrappers.NativeHandleWrapper right) => left.Value == right.Value;

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are not equal; <see langword="false"/>.</returns>
        public static bool operator !=(NativeHandleWrappers.NativeHandleWrapper left, NativeHandleWrappers.NativeHandleWrapper right) => !(left == right);

        /// <inheritdoc/>
        public bool Equals(NativeHandleWrappers.NativeHandleWrapper other) => this.Value == other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is NativeHandleWrappers.NativeHandleWrapper other && this.Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => this.Value.GetHashCode();

        /// <summary>
        /// Returns the string representation of the value of this instance.
        /// </summary>
        public override string ToString() => $"0x{this.Value:X}";

        /// <summary>Gets the value as a <see cref="global::NativeHandleAliases.NativeHandleAlias"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator global::NativeHandleAliases.NativeHandleAlias(NativeHandleWrappers.NativeHandleWrapper value) => new global::NativeHandleAliases.NativeHandleAlias(value.Value);
    }
}
