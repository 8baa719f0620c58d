/*
 * Turns Base64 text into a string by reading its bytes as UTF-16 little-endian.
 */
using System;
using System.Text;

internal class TextDecoder
{
    internal static string DecodeBase64Text(string value)
    {
        byte[] bytes = Convert.FromBase64String(value);
        return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
    }
}
