using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 (32 lower-case hex digits) for passwords and signs, Base64 for locally cached text; UTF-8.
/// </summary>
public static class SecretInfo
{
    public static string ToMd5(string text)
    {
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
        return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
    }

    public static string ToBase64(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static string FromBase64(string text)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }
}
