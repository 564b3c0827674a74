namespace Windows.Win32.Foundation
{
    /// <summary>
    /// Unlike the other handle types here, conversion is implicit in both directions, so any nint
    /// becomes this type without a cast, zero included. The type has no Null or IsNull members.
    /// Test for zero through Value or by comparing with default(LPARAM).
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
    internal readonly struct LPARAM : global::System.IEquatable<global::Windows.Win32.Foundation.LPARAM>
    {
        /// <summary>
        /// This is the only field, and equality, hashing and the hex display all use it.
        /// </summary>
        internal readonly nint Value;

        /// <summary>
        /// Any number is accepted without a check.
        /// </summary>
        internal LPARAM(nint value) => Value = value;

        /// <summary>Gets the value as a <see cref="nint"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator nint(Windows.Win32.Foundation.LPARAM value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::Windows.Win32.Foundation.LPARAM"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator Windows.Win32.Foundation.LPARAM(nint value) => new Windows.Win32.Foundation.LPARAM(value);

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are equal; <see langword="false"/>.</returns>
        public static bool operator ==(Windows.Win32.Foundation.LPARAM left, Windows.Win32.Foundation.LPARAM right) => left.Value == right.Value;

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are not equal; <see langword="false"/>.</returns>
        public static bool operator !=(Windows.Win32.Foundation.LPARAM left, Windows.Win32.Foundation.LPARAM right) => !(left == right);

        /// <inheritdoc/>
        public bool Equals(Windows.Win32.Foundation.LPARAM other) => this.Value == other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is Windows.Win32.Foundation.LPARAM other && this.Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => this.Value.GetHashCode();

        /// <summary>
        /// Returns the string representation of the value of this instance.
        /// </summary>
        public override string ToString() => $"0x{this.Value:X}";
    }
}
