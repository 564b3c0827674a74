/*
 * Carries a PROPERTYType, area and display name from its constructor; AllowMultiple lets one
 * target carry several.
 */
namespace WinApp.LableEdit;

[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
public class LsPropertyGridAttribute : Attribute
{
    /// <summary>
    /// Content and Tag are set only through named arguments.
    /// </summary>
    public string Content;
    public string Plate; //所在区域
    public string ShowName; //名称

    public string Tag; //标记
    public PROPERTYType TypeName; //类型

    public LsPropertyGridAttribute(PROPERTYType type, string plate, string showName)
    {
        TypeName = type;
        Plate = plate;
        ShowName = showName;
    }
}
