/*
 * Test sample: needs a closed IRepo<> and a collection, which the container supplies itself.
 */
namespace Lantenix.Common.Ioc.Tests.Samples;

public class Catalog(IRepo<Order> orders, IEnumerable<Shape> shapes)
{
    public IRepo<Order> Orders { get; } = orders;

    public IEnumerable<Shape> Shapes { get; } = shapes;
}
