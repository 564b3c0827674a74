namespace WinApp.Models
{
    /// <summary>
    /// 下拉框选项
    /// </summary>
    public class ComboBoxData
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string Text { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// 选项附带的数据
        /// </summary>
        public object Object { get; set; }
    }
}
