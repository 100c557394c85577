/*
 * Example class registered as itself in SingletonScope.
 */
namespace Lantenix.Example;

public class Settings
{
}
