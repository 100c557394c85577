/*
 * Example service: registered by the example and redirected to Greeter.
 */
namespace Lantenix.Example;

public interface IGreeter
{
    string Greet(string name);
}
