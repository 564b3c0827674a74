namespace WinApp.Extern
{
    /// <summary>
    ///     奇偶校验
    /// </summary>
    public enum HDParity
    {
        /// <summary>
        ///     不检查
        /// </summary>
        None = 0,

        /// <summary>
        ///     偶位检查
        /// </summary>
        Even = 1,

        /// <summary>
        ///     奇位检查
        /// </summary>
        Odd = 2,

        /// <summary>
        ///     符合位检查，检查符号位
        /// </summary>
        Mark = 3,

        /// <summary>
        ///     阴性位检查
        /// </summary>
        Space = 4
    }
}
