/*
 * Example implementation whose dependency nothing registers: Verify finds Formatter for it.
 */
namespace Lantenix.Example;

public class Greeter(IFormatter formatter) : IGreeter
{
    public string Greet(string name) => formatter.Format($"Hello, {name}");
}
