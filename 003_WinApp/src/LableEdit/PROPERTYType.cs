/*
 * Property editor kinds, each a distinct single bit, so kinds can be combined with bitwise OR; no
 * member takes 0x0200 or 0x0400.
 */
namespace WinApp.LableEdit
{
    /// <summary>
    ///     属性编辑类型
    /// </summary>
    public enum PROPERTYType
    {
        Label = 0x0001,
        TextBox = 0x0002,
        Size = 0x0004,
        Color = 0x0008,
        ComboBox = 0x0010,
        CheckBox = 0x0020,
        Folder = 0x0040,
        Button = 0x0080,
        BoldItalic = 0x0100,
        Relation = 0x0800,
        Picture = 0x1000
    }
}
