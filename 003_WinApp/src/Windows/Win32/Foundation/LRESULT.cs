namespace Windows.Win32.Foundation
{
    /// <summary>
    /// Creating one from nint needs an explicit cast, while converting back to nint is implicit.
    /// The type has no Null or IsNull members, so test for zero with Value == 0 or by comparing
    /// with default(LRESULT). Equality and hashing compare the number only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
    internal readonly struct LRESULT : global::System.IEquatable<global::Windows.Win32.Foundation.LRESULT>
    {
        /// <summary>
        /// This is the only field. ToString prints it in hex with a "0x" prefix, so 4096 gives
        /// "0x1000".
        /// </summary>
        internal readonly nint Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="LRESULT"/> struct.
        /// </summary>
        /// <param name="value">The raw value of the struct.</param>
        internal LRESULT(nint value) => this.Value = value;

        /// <summary>Gets the value as a <see cref="nint"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator nint(Windows.Win32.Foundation.LRESULT value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::Windows.Win32.Foundation.LRESULT"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static explicit operator Windows.Win32.Foundation.LRESULT(nint value) => new Windows.Win32.Foundation.LRESULT(value);

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are equal; <see langword="false"/>.</returns>
        public static bool operator ==(Windows.Win32.Foundation.LRESULT left, Windows.Win32.Foundation.LRESULT right) => left.Value == right.Value;

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are not equal; <see langword="false"/>.</returns>
        public static bool operator !=(Windows.Win32.Foundation.LRESULT left, Windows.Win32.Foundation.LRESULT right) => !(left == right);

        /// <inheritdoc/>
        public bool Equals(Windows.Win32.Foundation.LRESULT other) => this.Value == other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is Windows.Win32.Foundation.LRESULT other && this.Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => this.Value.GetHashCode();

        /// <summary>
        /// Returns the string representation of the value of this instance.
        /// </summary>
        public override string ToString() => $"0x{this.Value:X}";
    }
}
