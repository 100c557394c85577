/*
 * Test sample: a class that needs an IClock.
 */
namespace Lantenix.Common.Ioc.Tests.Samples;

public class Widget(IClock clock)
{
    public IClock Clock { get; } = clock;
}
