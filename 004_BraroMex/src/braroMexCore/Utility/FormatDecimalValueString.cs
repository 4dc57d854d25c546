/*
 * Expands a number written in scientific notation into plain decimal digits by moving the decimal
 * point according to the exponent. The input is upper-cased first, so a lowercase e also matches,
 * and text without an E is returned upper-cased but otherwise unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace braroMex.braroMexCore.Utility
{
    class FormatDecimalToString
    {
        public static string ToLongString(string input)
        {
            string str = input.ToString().ToUpper();
            if (str.Contains("E"))
            {
                //remove - symbol
                bool isNegativeNumber = false;
                // The sign is removed first and added back at the end so that it is not counted as
                // a digit when the point moves.
                if (str[0] == '-')
                {
                    str = str.Remove(0, 1);
                    isNegativeNumber = true;
                }

                char symbol = '.';
                string[] scientificComponents = str.Split('E');
                string[] floatingPointComponents = scientificComponents[0].Split(symbol);

                //no symbol means no digits after the decimal point, so just pad it with a zero
                if (floatingPointComponents.Length == 1)
                    floatingPointComponents = new string[2] { scientificComponents[0], "0" };

                int exponent = int.Parse(scientificComponents[1]);

                string floatingPointDigits = floatingPointComponents[0] + floatingPointComponents[1];

                string digits;
                // There are three cases. 1.5E3 gives the digits 15 plus two zeros, so 1500.
                // 1.234E2 inserts the point at position 1+2, giving 123.4. 1.5E-3 needs a leading
                // 0. followed by GetZeros(-2), which is two zeros, giving 0.0015.
                if (exponent > 0 && exponent >= floatingPointComponents[1].Length)
                {
                    digits = floatingPointDigits + GetZeros(exponent - floatingPointComponents[1].Length);
                }
                else if (exponent + floatingPointComponents[0].Length > 0)
                {
                    digits = floatingPointDigits.Insert(floatingPointComponents[0].Length + exponent, symbol.ToString());
                }
                else
                {
                    digits = "0" + symbol + GetZeros(exponent + floatingPointComponents[0].Length) + floatingPointDigits;
                    // Trailing zeros carried over from the fraction are trimmed: 1.0E-2 builds
                    // 0.010, which becomes 0.01.
                    digits = digits.TrimEnd('0');
                }

                if (isNegativeNumber)
                    digits = "-" + digits;

                return digits;
            }
            return str;
        }

        private static string GetZeros(int zeroCount)
        {
            // A negative count is made positive, which the small-number case above relies on.
            if (zeroCount < 0)
                zeroCount = Math.Abs(zeroCount);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < zeroCount; i++)
                sb.Append("0");

            return sb.ToString();
        }
    }
}
