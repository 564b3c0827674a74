/*
 * Message display styles numbered 1 to 4; 0 names none of them.
 */
namespace WinApp.Common;


public enum ShowMsgType
{
    TextBlock = 1,
    RedTextBlock = 2,
    CheckBox = 3,
    ExportCheckBox = 4
}
