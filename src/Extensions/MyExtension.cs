/*
 * Substring helpers: MySubString takes an end index instead of a length and returns a fixed hex
 * string on any exception, while MySubString1 throws a plain Exception for a negative start.
 */
using log4net;
using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;

namespace ZVT.Extensions
{
    public static class MyExtension
    {
        public static string MySubString(this string s, int start, int end)
        {
            try
            {
                // For example, "abcdef".MySubString(1, 4) gives "bcd", since the length is end
                // minus start.
                return s.Substring(start, end - start);
            }
            catch (Exception)
            {
                return "4572726f725265636569707450726f63657373696e67";
            }
        }

        public static string MySubString1(this string s, int start)
        {
            if (start < 0)
                throw new Exception("Index zu klein!");

             return s.Substring(start);

        }

    }
}
