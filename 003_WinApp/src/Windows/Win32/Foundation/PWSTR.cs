namespace Windows.Win32.Foundation
{
    /// <summary>
    /// A null-terminated string of 16-bit Unicode characters.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
    internal readonly unsafe struct PWSTR : global::System.IEquatable<global::Windows.Win32.Foundation.PWSTR>
    {
        /// <summary>
        /// Unlike PCWSTR, conversion to and from char* is implicit both ways, and == and !=
        /// are defined. Both operators compare addresses, not text. GetHashCode casts the pointer
        /// to int, so in a 64-bit process only the low 32 bits of the address reach the hash.
        /// </summary>
        internal readonly char* Value;

        /// <summary>
        /// Initializes an instance of the <see cref="PWSTR"/> instance.
        /// </summary>
        /// <param name="value">The pointer to wrap.</param>
        internal PWSTR(char* value) => this.Value = value;

        /// <summary>Gets the value as a <see cref="char*"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator char*(Windows.Win32.Foundation.PWSTR value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::Windows.Win32.Foundation.PWSTR"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator Windows.Win32.Foundation.PWSTR(char* value) => new Windows.Win32.Foundation.PWSTR(value);

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are equal; <see langword="false"/>.</returns>
        public static bool operator ==(Windows.Win32.Foundation.PWSTR left, Windows.Win32.Foundation.PWSTR right) => left.Value == right.Value;

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are not equal; <see langword="false"/>.</returns>
        public static bool operator !=(Windows.Win32.Foundation.PWSTR left, Windows.Win32.Foundation.PWSTR right) => !(left == right);

        /// <inheritdoc/>
        public bool Equals(Windows.Win32.Foundation.PWSTR other) => (nint)this.Value == (nint)other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is Windows.Win32.Foundation.PWSTR other && this.Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => (int)this.Value;

        /// <inheritdoc/>
        public override string? ToString() => new global::Windows.Win32.Foundation.PCWSTR(this.Value).ToString();

        /// <summary>Gets the value as a <see cref="global::Windows.Win32.Foundation.PCWSTR"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator global::Windows.Win32.Foundation.PCWSTR(Windows.Win32.Foundation.PWSTR value) => new Windows.Win32.Foundation.PCWSTR(value.Value);

        /// <summary>
        /// This defers to PCWSTR, so a null pointer gives 0 and the scan stops at the first
        /// zero character.
        /// </summary>
        internal int GetLength() => new Windows.Win32.Foundation.PCWSTR(this.Value).GetLength();

        /// <summary>
        /// The span is writable, so writes through it change the memory at Value directly. A null
        /// pointer gives an empty span. The length is found by scanning again on every call.
        /// </summary>
        internal global::System.Span<char> AsSpan() => this.Value is not null ? new global::System.Span<char>(this.Value, this.GetLength()) : default;

        private string DebuggerDisplay() => this.ToString();
    }
}
