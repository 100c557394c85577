/*
 * Test sample outside the default type filter: a service redirected to Greeter.
 */
namespace MyApp;

public interface IGreeter
{
}
