namespace Windows.Win32.Foundation
{
    #pragma warning disable IDE0055

    /// <summary>
    /// Defines the coordinates of the upper-left and lower-right corners of a rectangle.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
    internal struct RECT
    {
        /// <summary>
        /// <para>Type: LONG</para>
        /// </summary>
        internal int Left;
        /// <summary>
        /// <para>Type: LONG</para>
        /// </summary>
        internal int Top;
        /// <summary>
        /// <para>Type: LONG</para>
        /// </summary>
        internal int Right;
        /// <summary>
        /// <para>Type: LONG</para>
        /// </summary>
        internal int Bottom;

        /// <summary>
        /// Initializes a new instance of the <see cref="RECT"/> struct from a <see cref="global::System.Drawing.Rectangle"/>.
        /// </summary>
        /// <param name="value">The rectangle from which to copy the co-ordinate values.</param>
        internal RECT(global::System.Drawing.Rectangle value)
            : this(value.Left, value.Top, value.Right, value.Bottom)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RECT"/> struct.
        /// </summary>
        /// <param name="point">The point within the screen to define the left and top coordinates.</param>
        /// <param name="size">The size of the rectangle to define the bottom and right coordinates.</param>
        internal RECT(global::System.Drawing.Point point, global::System.Drawing.Size size)
            : this(point.X, point.Y, point.X + size.Width, point.Y + size.Height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RECT"/> struct.
        /// </summary>
        /// <param name="left">The x-coordinate of the top left pixel of this instance.</param>
        /// <param name="top">The y-coordinate of the top left pixel of this instance.</param>
        /// <param name="right">The x-coordinate of the pixel immediately outside the boundary of the right edge of this instance.</param>
        /// <param name="bottom">The y-coordinate of the pixel immediately outside the boundary of the bottom edge of this instance.</param>
        internal RECT(int left, int top, int right, int bottom)
        {
            // Values are stored exactly as given, with no check that Right is at least Left or
            // Bottom at least Top, so Width and Height can come out negative. Width and Height
            // subtract unchecked: Right int.MaxValue with Left -1 wraps to int.MinValue.
            this.Left = left;
            this.Top = top;
            // Right and Bottom lie just outside the rectangle, so a rectangle 10 wide starting at
            // x 5 has Left 5 and Right 15.
            this.Right = right;
            this.Bottom = bottom;
        }

        /// <summary>
        /// Width and height are added to the origin, so FromXYWH(2, 3, 10, 20) gives Left 2, Top 3,
        /// Right 12 and Bottom 23. Converting to System.Drawing.Rectangle turns the edges back into
        /// a size. IsEmpty requires all four fields to be zero, which is not the same as zero area.
        /// A rectangle of (5, 5, 5, 5) has Width 0 but is not empty.
        /// </summary>
        internal static RECT FromXYWH(int left, int top, int width, int height) => new RECT(left, top, left + width, top + height);

        /// <summary>
        /// Gets the width of the rectangle implied by this <see cref="RECT"/> struct.
        /// </summary>
        internal readonly int Width => unchecked(this.Right - this.Left);

        /// <summary>
        /// Gets the height of the rectangle implied by this <see cref="RECT"/> struct.
        /// </summary>
        internal readonly int Height => unchecked(this.Bottom - this.Top);

        /// <summary>
        /// Gets a value indicating whether this <see cref="RECT"/> struct is the empty rectangle.
        /// </summary>
        internal readonly bool IsEmpty => this.Left == 0 && this.Top == 0 && this.Right == 0 && this.Bottom == 0;

        /// <summary>
        /// X and Y are aliases of Left and Top with no storage of their own.
        /// </summary>
        internal readonly int X => this.Left;

        internal readonly int Y => this.Top;

        /// <summary>
        /// Gets the size of the rectangle implied by this <see cref="RECT"/> struct as a <see cref="global::System.Drawing.Size"/> struct.
        /// </summary>
        internal readonly global::System.Drawing.Size ToSize() => new global::System.Drawing.Size(this.Width, this.Height);

        /// <summary>
        /// Converts a <see cref="RECT"/> value to the equivalent <see cref="global::System.Drawing.Rectangle"/> value.
        /// </summary>
        /// <param name="value">The instance to convert.</param>
        /// <returns>The converted instance.</returns>
        public static implicit operator global::System.Drawing.Rectangle(global::Windows.Win32.Foundation.RECT value) => new global::System.Drawing.Rectangle(value.Left, value.Top, value.Width, value.Height);

        /// <summary>
        /// Converts a <see cref="RECT"/> value to the equivalent <see cref="global::System.Drawing.RectangleF"/> value.
        /// </summary>
        /// <param name="value">The instance to convert.</param>
        /// <returns>The converted instance.</returns>
        public static implicit operator global::System.Drawing.RectangleF(global::Windows.Win32.Foundation.RECT value) => new global::System.Drawing.RectangleF(value.Left, value.Top, value.Width, value.Height);

        /// <summary>
        /// Converts a <see cref="global::System.Drawing.Rectangle"/> value to the equivalent <see cref="RECT"/> value.
        /// </summary>
        /// <param name="value">The instance to convert.</param>
        /// <returns>The converted instance.</returns>
        public static implicit operator global::Windows.Win32.Foundation.RECT(global::System.Drawing.Rectangle value) => new global::Windows.Win32.Foundation.RECT(value);
    }
}
