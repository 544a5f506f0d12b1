using System;

namespace IxneMex.General
{
    public class StringUtil
    {
        /// <summary>
        /// Shared so that calls in quick succession do not each start from the same time-based
        /// seed.
        /// </summary>
        public static Random random = new Random();

        /// <summary>
        /// Uppercase A to Z only. A length of zero or less returns null, not "".
        /// </summary>
        public static string genRandomString(int length)
        {
            char[] charOptions = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
            string res = null;

            for (int i = 0; i < length; i++)
            {
                int randomIndex = random.Next(charOptions.Length);
                res += charOptions[randomIndex];
            }

            return res;
        }

        /// <summary>
        /// Zero or negative replications give "".
        /// </summary>
        public static string replicate(string pattern, int replications)
        {
            string result = "";

            for (int i = 0; i < replications; i++)
            {
                result += pattern;
            }

            return result;
        }

        /// <summary>
        /// This is a ridiculously simple encryption mechanism to be used for
        /// obfuscating basic string data.  Do not use for highly secured data.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="rotateAmount"></param>
        /// <returns></returns>
        public static string rotate(string input, int rotateAmount)
        {
            char[] chars = input.ToCharArray();

            for (int i = 0; i < chars.Length; i++)
            {
                // Shifts each UTF-16 unit and wraps on overflow; rotate("AB", 1) gives "BC", and
                // rotate(s, -n) undoes rotate(s, n).
                chars[i] = (char) (chars[i] + rotateAmount);
            }

            return new string(chars);
        }
    }
}
