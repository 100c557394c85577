/*
 * An entry of ConsoleLog: writes one line of level, owner and message.
 */
namespace Lantenix.Common.Logging;

public class ConsoleLogEntry(string owner, Func<string> message) : ILogEntry
{
    public void Information() => Write("Information");

    public void Debug() => Write("Debug");

    private void Write(string level) => Console.WriteLine($"{level} {owner}: {message()}");
}
