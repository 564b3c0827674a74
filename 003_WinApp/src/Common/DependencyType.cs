/*
 * Three lifetime names, valued 0, 1 and 2 by declaration order.
 */
namespace WinApp.Common
{
    public enum DependencyType
    {
        Singleton,
        Scoped,
        Transient
    }
}
