namespace Windows.Win32.Foundation
{
    /// <summary>
    /// A null-terminated string of 16-bit Unicode characters.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{DebuggerDisplay}")]
    internal readonly unsafe struct PCWSTR : global::System.IEquatable<global::Windows.Win32.Foundation.PCWSTR>
    {
        /// <summary>
        /// The struct only holds the address and never copies or frees the characters. Equality and
        /// hashing use the address, so equal text at two addresses compares unequal.
        /// </summary>
        internal readonly char* Value;

        /// <summary>
        /// Initializes an instance of the <see cref="PCWSTR"/> instance.
        /// </summary>
        /// <param name="value">The pointer to wrap.</param>
        internal PCWSTR(char* value) => this.Value = value;

        /// <summary>Gets the value as a <see cref="char*"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static explicit operator char*(Windows.Win32.Foundation.PCWSTR value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::Windows.Win32.Foundation.PCWSTR"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator Windows.Win32.Foundation.PCWSTR(char* value) => new Windows.Win32.Foundation.PCWSTR(value);

        /// <inheritdoc/>
        public bool Equals(Windows.Win32.Foundation.PCWSTR other) => (nint)this.Value == (nint)other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is Windows.Win32.Foundation.PCWSTR other && this.Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => (int)this.Value;

        private string DebuggerDisplay() => this.ToString();

        /// <summary>
        /// This counts the characters before the first zero; "abc" followed by a zero gives 3, and
        /// a null pointer gives 0.
        /// </summary>
        internal int GetLength()
        {
            char* items = this.Value;
            if (items is not null)
            {
                while (*items != 0)
                {
                    items++;
                }
            }

            // The checked cast throws OverflowException if the count exceeds int.MaxValue.
            return checked((int)(items - this.Value));
        }

        /// <inheritdoc/>
        public override string? ToString() => this.Value is not null ? new string(this.Value) : null;

        /// <summary>
        /// A null pointer gives an empty span, and the terminating zero is never included.
        /// </summary>
        internal global::System.ReadOnlySpan<char> AsSpan() => this.Value is not null ? new global::System.ReadOnlySpan<char>(this.Value, this.GetLength()) : default;
    }
}
