/*
 * Settings groups numbered 1 to 3; 0 names none of them.
 */
namespace WinApp.Common;

public enum SettingSelectionType
{
    Sync = 1,
    Front = 2,
    Other = 3
}
