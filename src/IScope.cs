/*
 * Decides whether a registration gets a new object or one it was given before.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public interface IScope
{
    T GetOrAdd<T>(Func<T> create);
}
