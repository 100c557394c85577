/*
 * Runs a check against the container under check, Diagnostics.Target.
 */
using Lantenix.Common.Ioc.CoreServices;

namespace Lantenix.Common.Logging;

public static class DiagnosticsExtensions
{
    public static TResult Invoke<TResult>(this Func<IIocContainer, TResult> check) =>
        check(Diagnostics.Target!);
}
