/*
 * Adds one more value to a value or a tuple, giving one flat tuple to pass on with Pipe.
 */
namespace Lantenix.Common.ExtensionMethods;

public static class CombineExtensions
{
    public static (T1, T2) Combine<T1, T2>(this T1 first, T2 second) => (first, second);

    public static (T1, T2, T3) Combine<T1, T2, T3>(this (T1, T2) tuple, T3 third) =>
        (tuple.Item1, tuple.Item2, third);

    public static (T1, T2, T3, T4) Combine<T1, T2, T3, T4>(this (T1, T2, T3) tuple, T4 fourth) =>
        (tuple.Item1, tuple.Item2, tuple.Item3, fourth);
}
