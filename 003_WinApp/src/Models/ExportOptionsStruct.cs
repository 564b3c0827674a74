namespace WinApp.Models
{
    /// <summary>
    /// 一键导出的内容选择
    /// </summary>
    public struct ExportOptionsStruct
    {
        public ExportOptionsStruct(bool isLearnData, bool isIcons, bool isDbData, bool isIniFile)
        {
            IsLearnData = isLearnData;
            IsIcons = isIcons;
            IsDbData = isDbData;
            IsIniFile = isIniFile;
        }

        public bool IsLearnData { get; set; }

        public bool IsIcons { get; set; }

        public bool IsDbData { get; set; }

        public bool IsIniFile { get; set; }
    }
}
