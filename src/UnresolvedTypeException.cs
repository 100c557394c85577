/*
 * Reports a type the container could not build; UnresolvedType lets callers such as
 * UnresolvableTypes collect it without parsing the message.
 */
using Lantenix.Common.ExtensionMethods;

namespace Lantenix.Common.Ioc.CoreServices;

public class UnresolvedTypeException : Exception
{
    public Type UnresolvedType { get; }
    
    public UnresolvedTypeException(Type unresolvedType) : base($"Type was not (correctly) registered. Type {unresolvedType.GetFriendlyName()}")
    {
        UnresolvedType = unresolvedType;
    }
}
