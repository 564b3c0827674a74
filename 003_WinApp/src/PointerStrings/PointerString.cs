namespace PointerStrings
{
    /// <summary>
    /// A null-terminated string of 16-bit Unicode characters.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{DebuggerDisplay}")]
    internal readonly unsafe struct PointerString : global::System.IEquatable<global::PointerStrings.PointerString>
    {
        /// <summary>
        /// The struct only holds the address and never copies or frees the characters. Equality and
        /// hashing use the address, so equal text at two addresses compares unequal.
        /// </summary>
        internal readonly char* Value;

        /// <summary>
        /// Initializes an instance of the <see cref="PointerString"/> instance.
        /// </summary>
        /// <param name="value">The pointer to wrap.</param>
        internal PointerString(char* value) => this.Value = value;

        /// <summary>Gets the value as a <see cref="char*"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static explicit operator char*(PointerStrings.PointerString value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::PointerStrings.PointerString"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator PointerStrings.PointerString(char* value) => new PointerStrings.PointerString(value);

        /// <inheritdoc/>
        public bool Equals(PointerStrings.PointerString other) => (nint)this.Value == (nint)other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is PointerStrings.PointerString other && this.Equals(other);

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
