/*
 * Holds one app-wide service provider that static callers resolve services from.
 */
using Microsoft.Extensions.DependencyInjection;

namespace WinApp.Service;

public class ServiceLocator
{
    private static IServiceProvider? _current;
    public static IServiceProvider Current { 
        // A second assignment throws, so the provider must be set once, before any lookup.
        set {
            if (_current != null)
                throw new InvalidOperationException($"{nameof(ServiceLocator)} must be set only once.");
            _current = value;
        }
        get => _current!;
    }

    public static T GetRequiredService<T>() where T : class
    {
        return Current.GetRequiredService<T>();
    }
}
