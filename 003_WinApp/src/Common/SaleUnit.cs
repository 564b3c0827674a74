/*
 * Money units with Description text; Yuan 0 is the default.
 */
namespace WinApp.Common
{
    public enum SaleUnit
    {
        [System.ComponentModel.Description("元")]
        Yuan = 0,

        [System.ComponentModel.Description("分")]
        Sent = 1
    }
}
