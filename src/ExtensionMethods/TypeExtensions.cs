/*
 * Names a type as it is written in C#, for messages and log lines.
 */
namespace Lantenix.Common.ExtensionMethods;

public static class TypeExtensions
{
    /// <summary>
    /// Spells out generic arguments: IRepo&lt;Order&gt; rather than IRepo`1.
    /// </summary>
    public static string GetFriendlyName(this Type type) =>
        type.IsGenericType
            ? $"{type.Name.Split('`')[0]}<{string.Join(", ", type.GetGenericArguments().Select(GetFriendlyName))}>"
            : type.Name;
}
