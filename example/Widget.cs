/*
 * Example class built by a strategy that asks the container for an IClock.
 */
namespace Lantenix.Example;

public class Widget(IClock clock)
{
    public IClock Clock { get; } = clock;
}
