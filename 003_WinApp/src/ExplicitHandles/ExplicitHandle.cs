namespace ExplicitHandles
{
    /// <summary>
    /// Creating one from nint needs an explicit cast, while converting back to nint is implicit.
    /// The type has no Null or IsNull members, so test for zero with Value == 0 or by comparing
    /// with default(ExplicitHandle). Equality and hashing compare the number only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
    internal readonly struct ExplicitHandle : global::System.IEquatable<global::ExplicitHandles.ExplicitHandle>
    {
        /// <summary>
        /// This is the only field. ToString prints it in hex with a "0x" prefix, so 4096 gives
        /// "0x1000".
        /// </summary>
        internal readonly nint Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplicitHandle"/> struct.
        /// </summary>
        /// <param name="value">The raw value of the struct.</param>
        internal ExplicitHandle(nint value) => this.Value = value;

        /// <summary>Gets the value as a <see cref="nint"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator nint(ExplicitHandles.ExplicitHandle value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::ExplicitHandles.ExplicitHandle"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static explicit operator ExplicitHandles.ExplicitHandle(nint value) => new ExplicitHandles.ExplicitHandle(value);

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are equal; <see langword="false"/>.</returns>
        public static bool operator ==(ExplicitHandles.ExplicitHandle left, ExplicitHandles.ExplicitHandle right) => left.Value == right.Value;

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are not equal; <see langword="false"/>.</returns>
        public static bool operator !=(ExplicitHandles.ExplicitHandle left, ExplicitHandles.ExplicitHandle right) => !(left == right);

        /// <inheritdoc/>
        public bool Equals(ExplicitHandles.ExplicitHandle other) => this.Value == other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is ExplicitHandles.ExplicitHandle other && this.Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => this.Value.GetHashCode();

        /// <summary>
        /// Returns the string representation of the value of this instance.
        /// </summary>
        public override string ToString() => $"0x{this.Value:X}";
    }
}
