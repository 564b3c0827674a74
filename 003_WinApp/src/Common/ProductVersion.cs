/*
 * Product editions; None is -1, so the default 0 is Mixed.
 */
namespace WinApp.Common
{
    /// <summary>
    ///     产品版本
    /// </summary>
    public enum ProductVersion
    {
        None = -1,
        Mixed = 0,
        Vegetable = 1,
        Snack = 2,
    }
}
