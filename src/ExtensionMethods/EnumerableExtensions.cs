/*
 * Runs an action on each element of a sequence.
 */
namespace Lantenix.Common.ExtensionMethods;

public static class EnumerableExtensions
{
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
            action(item);
    }
}
