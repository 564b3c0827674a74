namespace Windows.Win32.Foundation
{
    /// <summary>
    /// This type converts implicitly to HANDLE and keeps the number as it is. HANDLE
    /// has no operator going the other way, so a HANDLE has to pass through nint and the
    /// explicit cast to become this type. Equality compares the numbers only within this type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
    internal readonly struct HWND : global::System.IEquatable<global::Windows.Win32.Foundation.HWND>
    {
        internal readonly nint Value;

        /// <summary>
        /// Any nint is accepted unchecked; zero gives a value that IsNull reports as null.
        /// </summary>
        internal HWND(nint value) => Value = value;

        /// <summary>
        /// This is the same as default(HWND), with Value equal to zero.
        /// </summary>
        internal static HWND Null() => default;

        /// <summary>
        /// Only zero counts as null.
        /// </summary>
        internal bool IsNull() => Value == default;

        /// <summary>Gets the value as a <see cref="nint"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator nint(Windows.Win32.Foundation.HWND value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::Windows.Win32.Foundation.HWND"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static explicit operator Windows.Win32.Foundation.HWND(nint value) => new Windows.Win32.Foundation.HWND(value);

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are equal; <see langword="false"/>.</returns>
        public static bool operator ==(Windows.Win32.Foundation.HWND left, Windows.Win32.Foundation.HWND right) => left.Value == right.Value;

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are not equal; <see langword="false"/>.</returns>
        public static bool operator !=(Windows.Win32.Foundation.HWND left, Windows.Win32.Foundation.HWND right) => !(left == right);

        /// <inheritdoc/>
        public bool Equals(Windows.Win32.Foundation.HWND other) => this.Value == other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is Windows.Win32.Foundation.HWND other && this.Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => this.Value.GetHashCode();

        /// <summary>
        /// Returns the string representation of the value of this instance.
        /// </summary>
        public override string ToString() => $"0x{this.Value:X}";

        /// <summary>Gets the value as a <see cref="global::Windows.Win32.Foundation.HANDLE"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator global::Windows.Win32.Foundation.HANDLE(Windows.Win32.Foundation.HWND value) => new global::Windows.Win32.Foundation.HANDLE(value.Value);
    }
}
