/*
 * Empty, sealed, internal attribute type declared in the System.Runtime.CompilerServices
 * namespace.
 */
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    internal sealed class IsReadOnlyAttribute : Attribute
    {
    }
}
