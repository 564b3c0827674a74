namespace WinApp.LableEdit
{
    /// <summary>
    ///     标签编辑类型
    /// </summary>
    public enum FieldType
    {
        /// <summary>
        /// None is zero, so an unset field has no type. Text members such as TextWeight at 5 sit
        /// just before their value counterparts such as Weight at 6, and Unit members follow at 7;
        /// all values are explicit, so inserting a member shifts no number.
        /// </summary>
        None = 0,
        Name = 1, //商品名字

        /// <summary>
        ///     商品单价
        /// </summary>
        TextPrice = 2, //文本单价

        /// <summary>
        /// 商品价格
        /// </summary>
        Price = 3, // 商品价格 带文字的单价暂时定为此类型

        /// <summary>
        ///     单价（不带单价文字）
        /// </summary>
        UnitPrice = 4,

        /// <summary>
        ///     标签重量
        /// </summary>
        TextWeight = 5, //文本重量

        /// <summary>
        /// 称重重量
        /// </summary>
        Weight = 6,

        /// <summary>
        ///     自定义单位重量
        /// </summary>
        UnitWeight = 7,

        /// <summary>
        ///     标签总价
        /// </summary>
        TextTotalPrice = 8, //文本总价

        /// <summary>
        ///     称重总价金额
        /// </summary>
        TotalPrice = 9,

        /// <summary>
        ///     自定义金额单位
        /// </summary>
        UnitTotalPrice = 10,

        /// <summary>
        ///     包含条形码
        /// </summary>
        Barcode = 11,

        /// <summary>
        ///     标签生产日期
        /// </summary>
        Date = 12, //文本生产日期

        /// <summary>
        ///     标签有效期
        /// </summary>
        ValidDate = 13, //文本有效期

        /// <summary>
        ///     自定义文本内容
        /// </summary>
        Custom = 14,

        /// <summary>
        ///     条形码编号
        /// </summary>
        BarcodeCode = 15,

        /// <summary>
        ///     电子秤编号
        /// </summary>
        ScaleNo = 16
    }
}
