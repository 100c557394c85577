/*
 * A scope that keeps nothing: every request gets a new object.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public class TransientScope : IScope
{
    public T GetOrAdd<T>(Func<T> create) => create();
}
