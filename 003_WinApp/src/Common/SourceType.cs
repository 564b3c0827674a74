/*
 * Two source kinds, Manual 1 and Cloud 2; 0 names neither.
 */
namespace WinApp.Common
{
    public enum SourceType
    {
        Manual = 1,
        Cloud = 2
    }
}
