/*
 * Checks BitString, which keeps its bits as '0'/'1' characters in val. addBits appends a value
 * most significant bit first, getAndRemoveBits reads from the front and fills a short read with 1
 * bits, and getAndRemoveBitsFILO reads from the end. Each test starts from the same ten-bit
 * string.
 */
using Xunit;

namespace ZalvoZo.Tests
{
    public class BitStringTests
    {
        /// <summary>
        /// A string holding "0101101010": addBits(5, 4) then addBits(42, 6).
        /// </summary>
        private static BitString make()
        {
            BitString bs = new BitString();
            bs.Init();
            // 5 written in 4 bits is 0101, and 42 written in 6 bits is 101010.
            bs.addBits(5, 4);
            bs.addBits(42, 6);
            return bs;
        }

        [Fact]
        public void addBitsAppendsMostSignificantBitFirst()
        {
            BitString bs = make();
            Assert.Equal("0101101010", bs.val);
            Assert.Equal(10, bs.getLength());
        }

        [Fact]
        public void getAndRemoveBitsTakesFromTheFrontAndPadsWithOnes()
        {
            BitString bs = make();
            Assert.Equal(0b0101, bs.getAndRemoveBits(4));
            Assert.Equal(6, bs.getLength());
            // "101010" and two padding ones.
            Assert.Equal(0b10101011, bs.getAndRemoveBits(8));
            Assert.Equal(0, bs.getLength());
        }

        [Fact]
        public void getAndRemoveBitsFILOTakesFromTheEndAndGivesZeroWhenEmpty()
        {
            BitString bs = make();
            Assert.Equal(0b1010, bs.getAndRemoveBitsFILO(4));
            // After the last four bits are taken, the remaining 010110 comes back as one value,
            // read left to right.
            Assert.Equal(0b010110, bs.getAndRemoveBitsFILO(6));
            Assert.Equal(0, bs.getLength());
            Assert.Equal(0, bs.getAndRemoveBitsFILO(3));
        }
    }
}
