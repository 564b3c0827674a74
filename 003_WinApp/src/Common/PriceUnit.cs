namespace WinApp.Common
{
    /// <summary>
    /// 价格单位
    /// </summary>
    public enum PriceUnit
    {
        /// <summary>
        /// Weight is zero, so pricing defaults to per weight.
        /// </summary>
        Weight = 0,
        Count = 1,
        /// <summary>
        /// The scale link's names (ScaleTransferService): a PLU of unit Upt100G keeps its price as
        /// sent, whatever TransferWeightUnit says, and shows its own unit name, so it is sold by
        /// count; the weight units (G1 ... G3000) are converted to a price by weight.
        /// </summary>
        PriceUnit100G = Count,
        NormalUnit = Weight
    }
}
