using System;
using ZalvoZo;

namespace ZalvoZo.Example
{
    /// <summary>
    /// Does a caller's part once: lays out the compact one-layer symbol (15 x 15) for the text
    /// HELLO, from the mode message and data bits an encoder makes for it, and prints the grid.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            // Mode message: layers - 1, data codewords - 1, then five 4-bit check words.
            BitString mode = new BitString();
            mode.Init();
            mode.addBits(0, 2);
            mode.addBits(4, 6);
            foreach (int check in new int[] { 10, 3, 11, 8, 4 })
            {
                mode.addBits(check, 4);
            }

            // Data: 2 padding bits, then the 17 six-bit codewords, outermost layer first.
            BitString data = new BitString();
            data.Init();
            data.addBits(0, 2);
            foreach (int codeword in new int[] { 18, 25, 43, 24, 31, 28, 54, 13, 61, 23, 53, 25, 58, 2, 25, 25, 30 })
            {
                data.addBits(codeword, 6);
            }

            BitMap map = new BitMap();
            map.Init(15, 15, true);
            map.placeModeMessage(mode, true);
            map.placeDominos(data, true);

            for (int y = map.getMinY(); y <= map.getMaxY(); y++)
            {
                string row = "";
                for (int x = map.getMinX(); x <= map.getMaxX(); x++)
                {
                    row = row + (map.getValueAt(x, y) == 1 ? "##" : "  ");
                }
                Console.WriteLine(row);
            }
        }
    }
}
