/*
 * Converts passwords between plain strings and SecureString.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Torderel.Unternehmen.PaymentProvider.Common
{
public static class StringExtensions
{
    public static SecureString ConvertToSecureString(this string value)
    {
        var result = new SecureString();

        foreach (var c in value)
        {
            result.AppendChar(c);
        }

        result.MakeReadOnly();
        return result;
    }

    /// <summary>
    /// The unmanaged copy is zeroed and freed again before returning.
    /// </summary>
    public static string ConvertToUnsecureString(this SecureString value)
    {
        var pointer = IntPtr.Zero;

        try
        {
            pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
            return Marshal.PtrToStringUni(pointer);
        }
        finally
        {
            Marshal.ZeroFreeGlobalAllocUnicode(pointer);
        }
    }
}
}
