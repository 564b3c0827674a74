namespace Windows.Win32.Foundation
{
    /// <summary>
    /// Wraps a raw handle number so it is not mixed up with plain integers. Equality, hashing and
    /// display use only Value, so two instances holding the same number are equal. Converting from
    /// nint needs an explicit cast, while converting back to nint is implicit.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
    internal readonly struct HANDLE : global::System.IEquatable<global::Windows.Win32.Foundation.HANDLE>
    {
        /// <summary>
        /// This is the only field, so the struct carries nothing but the nint itself.
        /// </summary>
        internal readonly nint Value;

        internal HANDLE(nint value) => Value = value;

        /// <summary>
        /// This is the same as default(HANDLE), with Value equal to zero.
        /// </summary>
        internal static HANDLE Null() => default;

        /// <summary>
        /// Only zero counts as null; any other number, negative ones included, does not.
        /// </summary>
        internal bool IsNull() => Value == default;

        /// <summary>Gets the value as a <see cref="nint"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator nint(Windows.Win32.Foundation.HANDLE value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::Windows.Win32.Foundation.HANDLE"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static explicit operator Windows.Win32.Foundation.HANDLE(nint value) => new Windows.Win32.Foundation.HANDLE(value);

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are equal; <see langword="false"/>.</returns>
        public static bool operator ==(Windows.Win32.Foundation.HANDLE left, Windows.Win32.Foundation.HANDLE right) => left.Value == right.Value;

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are not equal; <see langword="false"/>.</returns>
        public static bool operator !=(Windows.Win32.Foundation.HANDLE left, Windows.Win32.Foundation.HANDLE right) => !(left == right);

        /// <inheritdoc/>
        public bool Equals(Windows.Win32.Foundation.HANDLE other) => this.Value == other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is Windows.Win32.Foundation.HANDLE other && this.Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => this.Value.GetHashCode();

        /// <summary>
        /// Returns the string representation of the value of this instance.
        /// </summary>
        public override string ToString() => $"0x{this.Value:X}";
    }
}
