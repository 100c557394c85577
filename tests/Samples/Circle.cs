/*
 * Test sample: the subclass of Shape.
 */
namespace Lantenix.Common.Ioc.Tests.Samples;

public class Circle : Shape
{
}
