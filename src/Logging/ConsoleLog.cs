/*
 * A plain ILog that writes level, owner and message to the console.
 */
namespace Lantenix.Common.Logging;

public class ConsoleLog(string ownerName = "") : ILog
{
    public ILog For(object owner) => new ConsoleLog(owner.GetType().Name);

    public ILogEntry This(Func<string> message) => new ConsoleLogEntry(ownerName, message);
}
