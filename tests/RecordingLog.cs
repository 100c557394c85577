/*
 * Test log: records each entry as "level message" in one list shared by all its owners.
 */
using Lantenix.Common.Logging;

namespace Lantenix.Common.Ioc.Tests;

public class RecordingLog(List<string> lines, Func<string>? message = null) : ILog, ILogEntry
{
    public RecordingLog() : this([])
    {
    }

    public List<string> Lines => lines;

    public ILog For(object owner) => this;

    public ILogEntry This(Func<string> message) => new RecordingLog(lines, message);

    public void Information() => lines.Add($"Information {message!()}");

    public void Debug() => lines.Add($"Debug {message!()}");
}
