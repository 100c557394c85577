/*
 * Test sample: a concrete class with a subclass, Circle, so it has two implementations.
 */
namespace Lantenix.Common.Ioc.Tests.Samples;

public class Shape
{
}
