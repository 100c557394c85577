/*
 * The one implementation of IFormatter.
 */
namespace Lantenix.Example;

public class Formatter : IFormatter
{
    public string Format(string text) => $"{text}!";
}
