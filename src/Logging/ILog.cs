/*
 * The log a caller hands to ContainerRegisterFactory.
 */
namespace Lantenix.Common.Logging;

public interface ILog
{
    /// <summary>
    /// A log whose entries name the owner.
    /// </summary>
    ILog For(object owner);

    /// <summary>
    /// An entry whose message is built only when it is written.
    /// </summary>
    ILogEntry This(Func<string> message);
}
