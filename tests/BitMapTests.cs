/*
 * Checks the BitMap module grid, with coordinates taken from the centre and running from -size/2
 * to size/2. Init draws the finder rings, the orientation modules and, for full-range symbols
 * only, the reference grid, and it leaves every other module at -1. placeModeMessage then fills
 * the ring at distance 5 (compact) or 7 (full-range), and placeDominos fills the remaining free
 * modules from a BitString. Each test builds its own map, so no state is shared between tests.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace ZalvoZo.Tests
{
    public class BitMapTests
    {
        private static BitMap init(int size, bool compact)
        {
            BitMap map = new BitMap();
            map.Init(size, size, compact);
            return map;
        }

        /// <summary>
        /// This is the distance to the square ring a module sits on. For example, (3, -5) lies on
        /// ring 5.
        /// </summary>
        private static int ring(int x, int y)
        {
            return Math.Max(Math.Abs(x), Math.Abs(y));
        }

        [Theory]
        [InlineData(15, true, 4)]
        [InlineData(19, false, 6)]
        public void initDrawsFinderRingsBlackAtEvenDistances(int size, bool compact, int finder)
        {
            BitMap map = init(size, compact);
            for (int y = -finder; y <= finder; y++)
            {
                for (int x = -finder; x <= finder; x++)
                {
                    // Even rings are black and odd rings white, the centre included: (0,0) on ring
                    // 0 is black and (3,1) on ring 3 is white.
                    Assert.Equal(ring(x, y) % 2 == 0 ? 1 : 0, map.getValueAt(x, y));
                }
            }
        }

        [Fact]
        public void initDrawsReferenceGridOnlyInFullRange()
        {
            BitMap map = init(37, false);
            for (int y = -18; y <= 18; y++)
            {
                for (int x = -18; x <= 18; x++)
                {
                    // On the centre lines the ring number equals |x| or |y|, so the finder colour
                    // agrees with the parity of (x + y) and the check can run through the finder.
                    // A negative remainder such as -1 % 2 is simply not 0 and counts as white.
                    if (x % 16 == 0 || y % 16 == 0)
                    {
                        Assert.Equal((x + y) % 2 == 0 ? 1 : 0, map.getValueAt(x, y));
                    }
                }
            }

            // Compact: nothing beyond the orientation ring at distance 5.
            map = init(27, true);
            // 27 is the four-layer compact size (11 + 4 * 4). Every module past ring 5 must still
            // be -1, which shows that no reference grid is drawn.
            for (int y = -13; y <= 13; y++)
            {
                for (int x = -13; x <= 13; x++)
                {
                    if (ring(x, y) > 5)
                    {
                        Assert.Equal(-1, map.getValueAt(x, y));
                    }
                }
            }
        }

        [Theory]
        [InlineData(15, true)]
        [InlineData(19, false)]
        public void initDrawsTheTwelveOrientationModules(int size, bool compact)
        {
            int r = compact ? 5 : 7;
            BitMap map = init(size, compact);
            // Black: three modules at corner (-r,-r), two at (r,-r) and one beside (r,r). White:
            // three at (-r,r), two at (r,r) and one beside (r,-r).
            int[,] black = { { -r, -r }, { -r + 1, -r }, { -r, -r + 1 }, { r, -r }, { r, -r + 1 }, { r, r - 1 } };
            int[,] white = { { -r, r }, { -r, r - 1 }, { -r + 1, r }, { r, r }, { r - 1, r }, { r - 1, -r } };
            for (int k = 0; k < 6; k++)
            {
                Assert.Equal(1, map.getValueAt(black[k, 0], black[k, 1]));
                Assert.Equal(0, map.getValueAt(white[k, 0], white[k, 1]));
            }
        }

        [Theory]
        [InlineData(15, true, 3)]
        [InlineData(19, false, 5)]
        public void placeModeMessageGoesClockwiseRoundTheRing(int size, bool compact, int half)
        {
            int r = compact ? 5 : 7;
            // Top left to right, right downward, bottom right to left, left upward; full-range
            // sides step over their middle module, which belongs to the reference grid.
            List<int> offsets = new List<int>();
            // Each side has 7 offsets on a compact symbol and 10 on a full-range one, so the mode
            // message has 28 or 40 bits.
            for (int k = -half; k <= half; k++)
            {
                if (compact || k != 0)
                {
                    offsets.Add(k);
                }
            }
            List<(int, int)> places = new List<(int, int)>();
            offsets.ForEach(k => places.Add((k, -r)));
            offsets.ForEach(k => places.Add((r, k)));
            offsets.ForEach(k => places.Add((-k, r)));
            offsets.ForEach(k => places.Add((-r, -k)));

            // An irregular pattern.
            int[] bits = new int[4 * offsets.Count];
            BitString bs = new BitString();
            bs.Init();
            for (int k = 0; k < bits.Length; k++)
            {
                // The bits run 0,1,0,0,1,0,… and each is added on its own, so bit k is expected at
                // places[k].
                bits[k] = (k + k / 3) % 2;
                bs.addBits(bits[k], 1);
            }

            BitMap map = init(size, compact);
            map.placeModeMessage(bs, compact);
            for (int k = 0; k < bits.Length; k++)
            {
                Assert.Equal(bits[k], map.getValueAt(places[k].Item1, places[k].Item2));
            }
        }

        /// <summary>
        /// Every size in the symbol sizes table: compact 1 to 4 layers, full-range 1 to 32, with
        /// one grid line more a side after every 15 modules out from the mode-message ring.
        /// </summary>
        public static IEnumerable<object[]> symbolSizes()
        {
            for (int layers = 1; layers <= 4; layers++)
            {
                yield return new object[] { 11 + 4 * layers, true, layers };
            }
            for (int layers = 1; layers <= 32; layers++)
            {
                // Example: 5 layers give 15 + 20 + 2 * (16 / 15) = 37 modules a side.
                yield return new object[] { 15 + 4 * layers + 2 * ((6 + 2 * layers) / 15), false, layers };
            }
        }

        [Theory]
        [MemberData(nameof(symbolSizes))]
        public void placeDominosFillsEveryFreeModuleOnce(int size, bool compact, int layers)
        {
            BitMap map = init(size, compact);
            int r = compact ? 5 : 7;
            int half = size / 2;
            int[,] before = new int[size, size];
            int free = 0;
            for (int y = -half; y <= half; y++)
            {
                for (int x = -half; x <= half; x++)
                {
                    before[x + half, y + half] = map.getValueAt(x, y);
                    // Mode-message modules are also -1 at this point, so the ring test leaves them
                    // out of the free count.
                    if (before[x + half, y + half] == -1 && ring(x, y) > r)
                    {
                        free++;
                    }
                }
            }
            // One compact layer gives 225 - 121 = 104. One full-range layer on 19 x 19 gives 361 -
            // 225 - 8 = 128, where the 8 are reference-grid modules on the centre lines.
            Assert.Equal(((compact ? 88 : 112) + 16 * layers) * layers, free);

            BitString bs = new BitString();
            bs.Init();
            // The 40 spare bits show that placeDominos consumes exactly the free count and leaves
            // the rest in the string.
            for (int k = 0; k < free + 40; k++)
            {
                bs.addBits(k % 3 == 0 ? 1 : 0, 1);
            }
            map.placeDominos(bs, compact);

            Assert.Equal(free, free + 40 - bs.getLength());
            for (int y = -half; y <= half; y++)
            {
                for (int x = -half; x <= half; x++)
                {
                    int was = before[x + half, y + half];
                    // Modules drawn by Init and the still-empty mode ring must be unchanged, and
                    // every free module must no longer be -1.
                    if (was != -1 || ring(x, y) <= r)
                    {
                        Assert.Equal(was, map.getValueAt(x, y));
                    }
                    else
                    {
                        Assert.NotEqual(-1, map.getValueAt(x, y));
                    }
                }
            }
        }

        [Fact]
        public void placeDominosLaysTheLastBitsInnermostAndTheFirstOutermost()
        {
            // 67 x 67, 12 layers: the first bit goes to the outer corner of the outermost layer,
            // the last two to the innermost layer's first domino, inner module first.
            BitString bs = new BitString();
            bs.Init();
            bs.addBits(1, 1);
            // 3648 is (112 + 16 * 12) * 12, the free count for 12 layers. One leading 1, 3645
            // zeros and the two bits of addBits(2, 2) fill it exactly.
            for (int k = 0; k < 3648 - 3; k++)
            {
                bs.addBits(0, 1);
            }
            bs.addBits(2, 2);

            BitMap map = init(67, false);
            map.placeDominos(bs, false);
            // (-33, -33) is the outer top-left corner. (-31, -33) receives one of the zeros.
            Assert.Equal(1, map.getValueAt(-33, -33));
            Assert.Equal(0, map.getValueAt(-31, -33));
            // The final bits, 1 then 0, land on ring 9 and ring 8, the innermost data layer.
            Assert.Equal(1, map.getValueAt(-7, -9));
            Assert.Equal(0, map.getValueAt(-7, -8));
        }
    }
}
