/*
 * Test sample: needs a Shape, which only a concrete-class resolver answers, and a Widget, which
 * itself needs an IClock.
 */
namespace Lantenix.Common.Ioc.Tests.Samples;

public class Drawing(Shape shape, Widget widget)
{
    public Shape Shape { get; } = shape;

    public Widget Widget { get; } = widget;
}
