/*
 * The one implementation of IClock.
 */
namespace Lantenix.Example;

public class Clock : IClock
{
    public DateTime Now => DateTime.Now;
}
