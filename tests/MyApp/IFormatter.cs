/*
 * Test sample outside the default type filter: an interface with one implementation, Formatter.
 */
namespace MyApp;

public interface IFormatter
{
}
