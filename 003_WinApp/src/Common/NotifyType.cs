/*
 * Notification subjects, Sku 1 and Icon 2; 0 matches neither.
 */
namespace WinApp.Common;

public enum NotifyType
{
    Sku = 1,
    Icon = 2
}
