/*
 * Test sample: a class with no dependencies and no subclass.
 */
namespace Lantenix.Common.Ioc.Tests.Samples;

public class Order
{
}
