using System;
using System.Text;

/// <summary>
/// 时间工具
/// </summary>
public static class TimerTool
{
    /// <summary>
    /// 当前 UTC 时间戳 (毫秒)
    /// </summary>
    public static long currentTimeMillis()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

/// <summary>
/// MD5 摘要
/// </summary>
public static class MD5
{
    /// <summary>
    /// 字符串 (UTF-8) 的 MD5, 32 位小写十六进制
    /// </summary>
    public static string getMD5ofStr(string str)
    {
        byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(str ?? string.Empty));
        StringBuilder sb = new StringBuilder(32);
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
