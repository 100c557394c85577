/*
 * Passes a value to a function or action, so that a chain of calls reads left to right.
 */
namespace Lantenix.Common.ExtensionMethods;

public static class PipeExtensions
{
    public static TResult Pipe<T, TResult>(this T value, Func<T, TResult> function) => function(value);

    public static void EndPipe<T>(this T value, Action<T> action) => action(value);
}
