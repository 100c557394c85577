/*
 * A scope that keeps, for each service, the first object it was given, for as long as the scope
 * object lives; two services in one scope each keep their own.
 */
using System.Collections.Concurrent;
using Lantenix.Common.ExtensionMethods;

namespace Lantenix.Common.Ioc.CoreServices;

public class ObjectScope : IScope
{
    private readonly ConcurrentDictionary<Type, object> _objects = new();

    /// <summary>
    /// Callers pass object as T, so the object is keyed by its own type: a later one of the same
    /// type is dropped and the kept one is returned.
    /// </summary>
    public T GetOrAdd<T>(Func<T> create) =>
        create().Pipe(created => (T)_objects.GetOrAdd(created!.GetType(), created));
}
