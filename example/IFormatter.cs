/*
 * Example dependency with one implementation, Formatter.
 */
namespace Lantenix.Example;

public interface IFormatter
{
    string Format(string text);
}
