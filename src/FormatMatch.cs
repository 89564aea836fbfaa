/*
 * Holds regex patterns for mail, username and password input, used through MatchRegex, plus simple
 * space and length checks.
 */
using System;
using System.Text.RegularExpressions;

public class FormatMatch
{

    public static readonly string MailFormat = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";//邮件地址格式

    /// <summary>
    /// A letter followed by 5 to 14 word characters, 6 to 15 in all, in any case; \w also admits
    /// digits and underscore.
    /// </summary>
    public static readonly string UserNameFormat = @"(?i)^[a-z][\w]{5,14}$";//用户名格式必须以字母开头

    /// <summary>
    /// The lookaheads reject input made only of digits, only of letters or only of _#@. After that,
    /// any 8 or more characters pass: "abcd1234" passes, "12345678" fails.
    /// </summary>
    public static readonly string PassWordFormat = @"^(?!^\d+$)(?!^[a-zA-Z]+$)(?!^[_#@]+$).{8,}";//至少8位的字母、数字、特殊字符组成，其中至少两个是

    /// <summary>
    /// 正则表达式匹配
    /// </summary>
    /// <param name="format">匹配格式</param>
    /// <param name="matchStr">匹配字符</param>
    /// <returns></returns>
    public static bool MatchRegex(string format, string matchStr)
    {
        // Null or empty input is false for any pattern, and a new Regex is built on every call.
        if (!string.IsNullOrEmpty(matchStr))
        {
            Regex regex = new Regex(format);
            return regex.IsMatch(matchStr);
        }
        return false;
    }

    /// <summary>
    /// 是否包含空格
    /// </summary>
    /// <param name="matchStr"></param>
    /// <returns></returns>
    public static bool MatchNoSpace(string matchStr)
    {
        if (!string.IsNullOrEmpty(matchStr))
        {
            // Returns true when the text contains a space; null or empty gives false.
            return matchStr.Contains(" ");
        }
        return false;
    }

    /// <summary>
    /// 匹配字符长度
    /// </summary>
    /// <param name="length"></param>
    /// <param name="matchStr"></param>
    /// <returns></returns>
    public static bool MatchLength(int length, string matchStr)
    {
        if (!string.IsNullOrEmpty(matchStr) && length > 0)
        {
            return matchStr.Length >= length ? true : false;
        }
        return false;
    }
}
