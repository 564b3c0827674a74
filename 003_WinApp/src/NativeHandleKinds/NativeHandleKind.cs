namespace NativeHandleKinds
{
    /// <summary>
    /// This type converts implicitly to NativeHandle and keeps the number as it is. NativeHandle
    /// has no operator going the other way, so a NativeHandle has to pass through nint and the
    /// explicit cast to become this type. Equality compares the numbers only within this type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
    internal readonly struct NativeHandleKind : global::System.IEquatable<global::NativeHandleKinds.NativeHandleKind>
    {
        internal readonly nint Value;

        /// <summary>
        /// Any nint is accepted unchecked; zero gives a value that IsNull reports as null.
        /// </summary>
        internal NativeHandleKind(nint value) => Value = value;

        /// <summary>
        /// This is the same as default(NativeHandleKind), with Value equal to zero.
        /// </summary>
        internal static NativeHandleKind Null() => default;

        /// <summary>
        /// Only zero counts as null.
        /// </summary>
        internal bool IsNull() => Value == default;

        /// <summary>Gets the value as a <see cref="nint"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator nint(NativeHandleKinds.NativeHandleKind value) => value.Value;

        /// <summary>Gets the value as a <see cref="global::NativeHandleKinds.NativeHandleKind"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static explicit operator NativeHandleKinds.NativeHandleKind(nint value) => new NativeHandleKinds.NativeHandleKind(value);

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are equal; <see langword="false"/>.</returns>
        public static bool operator ==(NativeHandleKinds.NativeHandleKind left, NativeHandleKinds.NativeHandleKind right) => left.Value == right.Value;

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The value on the left of the operator.</param>
        /// <param name="right">The value on the right of the operator.</param>
        /// <returns><see langword="true"/> if the values are not equal; <see langword="false"/>.</returns>
        public static bool operator !=(NativeHandleKinds.NativeHandleKind left, NativeHandleKinds.NativeHandleKind right) => !(left == right);

        /// <inheritdoc/>
        public bool Equals(NativeHandleKinds.NativeHandleKind other) => this.Value == other.Value;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is NativeHandleKinds.NativeHandleKind other && this.Equals(other);

        /// <inheritdoc/>
        public override int GetHashCode() => this.Value.GetHashCode();

        /// <summary>
        /// Returns the string representation of the value of this instance.
        /// </summary>
        public override string ToString() => $"0x{this.Value:X}";

        /// <summary>Gets the value as a <see cref="global::NativeHandles.NativeHandle"/> value.</summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator global::NativeHandles.NativeHandle(NativeHandleKinds.NativeHandleKind value) => new global::NativeHandles.NativeHandle(value.Value);
    }
}
