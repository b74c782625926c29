/*
 * Holds a bit sequence as a string of '0' and '1' characters in val. addBits appends most
 * significant bit first, getAndRemoveBits consumes from the front and getAndRemoveBitsFILO
 * consumes from the back. Both removal methods leave the taken characters in s and convert them
 * with bitsToInt, so s holds the most recent read. A null val counts as empty.
 */
using System;

namespace ZalvoZo
{
    /// <summary>
    /// Summary description for BitString.
    /// </summary>
    public class BitString
    {
        public string val = null;
        public string s = null;
        public string tmp = null;

        public BitString()
        {
        }

        /// <summary>
        /// Appends the low bits of valueI, most significant first: addBits(5, 4) appends 0101.
        /// Appending to a null val starts a new string, since C# concatenation treats null as
        /// empty.
        /// </summary>
        public void addBits(int valueI, int bits)
        {
            int mask = 0;
            for (int k = bits - 1; k >= 0; k--)
            {
                mask = (int)Math.Pow(2, k);
                if ((valueI & mask) == 0)
                {
                    val = val + "0";
                }
                else
                {
                    val = val + "1";
                }
            }
        }

        public int getLength()
        {
            if (val == null)
            {
                return 0;
            }
            return val.Length;
        }

        /// <summary>
        /// When fewer than bits remain it takes them all and pads on the right with 1s: val 10 with
        /// bits 4 gives 1011, which is 11. A null val gives all ones, 2^bits - 1.
        /// </summary>
        public int getAndRemoveBits(int bits)
        {
            if (val == null)
            {
                return (int)Math.Pow(2, bits) - 1;
            }

            if (bits < val.Length)
            {
                s = val.Substring(0, bits);
                val = val.Substring(bits, val.Length - bits);
            }
            else
            {
                s = val;
                val = "";
                while (s.Length < bits)
                {
                    s = s + "1";
                }
            }
            return bitsToInt();

        }

        /// <summary>
        /// Does not pad: a short remainder is returned as it is, and a null or empty val gives 0.
        /// </summary>
        public int getAndRemoveBitsFILO(int bits)
        {
            if (val == null)
            {
                return 0;
            }

            if (bits < val.Length)
            {
                s = val.Substring(val.Length - bits, bits);
                val = val.Substring(0, val.Length - bits);
            }
            else
            {
                s = val;
                val = "";
            }

            return bitsToInt();
        }

        public int bitsToInt()
        {
            int value = 0;
            for (int k = 0; k < s.Length; k++)
            {
                // Subtracting 0x30 turns each character into 0 or 1, so 1011 builds 1, 2, 5, 11.
                value = (value << 1) + s[k] - 0x30;
            }
            return value;
        }

        public void Init()
        {
            val = "";
        }
    }; // end class BitString
}; // end namespace
