/*
 * The container under check and the check to run against it. UnresolvableTypes sets both for each
 * round and runs the check with ShortContainer.Invoke().
 */
using Lantenix.Common.Ioc.CoreServices;

namespace Lantenix.Common.Logging;

public static class Diagnostics
{
    /// <summary>
    /// Kept per thread, so registers verified on other threads don't check each other's containers.
    /// </summary>
    [field: ThreadStatic]
    public static IIocContainer? Target { get; set; }

    [field: ThreadStatic]
    public static Func<IIocContainer, IEnumerable<Type>>? ShortContainer { get; set; }
}
