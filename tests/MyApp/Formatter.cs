/*
 * Test sample outside the default type filter: the one implementation of IFormatter.
 */
namespace MyApp;

public class Formatter : IFormatter
{
}
