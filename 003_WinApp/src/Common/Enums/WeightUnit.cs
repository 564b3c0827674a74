/*
 * Weight units, each with Description text; CN_KG 17 and CN_500G 18 equal 16 plus EN_KG 1 and
 * EN_500G 2.
 */
namespace WinApp.Common.Enums
{
    /// <summary>
    ///     重量单位
    /// </summary>
    public enum WeightUnit
    {
        [System.ComponentModel.Description("kg")]
        EN_KG = 1,

        [System.ComponentModel.Description("500g")]
        EN_500G = 2,

        [System.ComponentModel.Description("公斤")]
        CN_KG = 17,

        [System.ComponentModel.Description("斤")]
        CN_500G = 18,

        [System.ComponentModel.Description("g")]
        EN_G = 4
    }
}
