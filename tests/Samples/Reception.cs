/*
 * Test sample: needs a MyApp.IGreeter, whose one implementation lies outside the default type
 * filter and itself needs an IFormatter.
 */
namespace Lantenix.Common.Ioc.Tests.Samples;

public class Reception(MyApp.IGreeter greeter)
{
    public MyApp.IGreeter Greeter { get; } = greeter;
}
