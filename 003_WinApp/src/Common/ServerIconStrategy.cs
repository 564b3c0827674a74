/*
 * Two icon strategies; VersionPriority is 0 and so the default.
 */
namespace WinApp.Common;

public enum ServerIconStrategy
{
    VersionPriority,
    LocalPriority
}
