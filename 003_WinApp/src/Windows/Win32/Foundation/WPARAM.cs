namespace Windows.Win32.Foundation
{
    /// <summary>
    /// An unsigned version of the built-in <see cref="global::System.IntPtr"/> type. Its size depends on the size of the pointer it represents, ie. on 32-bit systems it is 32-bit and on 64-bit systems it is 64-bit.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
    internal readonly struct WPARAM : global::System.IEquatable<global::Windows.Win32.Foundation.WPARAM>
    {
        /// <summary>
        /// The width of nuint follows the process, 32 bits in a 32-bit process and 64 bits in a
        /// 64-bit one, so the largest value depends on where the code runs. Equality and hashing
        /// compare this number only. ToString prints it in hex with a "0x" prefix, so 65535 gives
        /// "0xFFFF". The type has no Null or IsNull members, and zero is treated like any other
        /// value.
        /// </summary>
        internal readonly nuint Value;

        /// <summary>
        /// Any nuint is accepted without a check. Conversion is implicit in both directions, so
        /// values pass to and from nuint without a cast.
        /// </summary>
        internal WPARAM(nuint value) => this.Value = value;

        /// <summary>Gets the value as a <see cref="nuint"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator nuint(Windows.Win32.Foundation.WPARAM value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::Windows.Win32.Foundation.WPARAM"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator Windows.Win32.Foundation.WPARAM(nuint value) => new Windows.Win32.Foundation.WPARAM(value);

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are equal; <see langword="false"/>.</returns>
        public static bool operator ==(Windows.Win32.Foundation.WPARAM left, Windows.Win32.Foundation.WPARAM right) => left.Value == right.Value;

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are not equal; <see langword="false"/>.</returns>
        public static bool operator !=(Windows.Win32.Foundation.WPARAM left, Windows.Win32.Foundation.WPARAM right) => !(left == right);

        /// <inheritdoc/>
        public bool Equals(Windows.Win32.Foundation.WPARAM other) => this.Value == other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is Windows.Win32.Foundation.WPARAM other && this.Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => this.Value.GetHashCode();

        /// <summary>
        /// Returns the string representation of the value of this instance.
        /// </summary>
        public override string ToString() => $"0x{this.Value:X}";
    }
}
