/*
 * Test sample outside the default type filter: needs an IFormatter that nothing registers.
 */
namespace MyApp;

public class Greeter(IFormatter formatter) : IGreeter
{
    public IFormatter Formatter { get; } = formatter;
}
