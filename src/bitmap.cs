/*
 * Builds a square grid of module colours addressed by coordinates centred on 0,0, where -1 marks
 * an unset cell, 0 white and 1 black. Init must run first: it sets the size and centred bounds,
 * clears the cells, then draws the concentric finder rings, the corner orientation modules and,
 * unless compact, the reference grid. placeModeMessage then fills the ring just outside the
 * orientation modules from the front of a BitString, and placeDominos fills two-module layers
 * beyond it from the back of another. Callers read the result through getValueAt over the getMin
 * and getMax range.
 */
using System;

namespace ZalvoZo
{
    /// <summary>
    /// Summary description for bitmap.
    /// </summary>
    public class BitMap
    {
        /// <summary>
        /// Symbol width and height in modules; Init clears only the first w by h cells of
        /// m_BitMatrix.
        /// </summary>
        private int w;
        private int h;

        /// <summary>
        /// Centred bounds: for an odd size such as 15, Init gives -7 and 7, and setBit adds the
        /// absolute minimum to reach array indices 0 to 14.
        /// </summary>
        private int m_MinX = 0;
        private int m_MinY = 0;
        private int m_MaxX = 0;
        private int m_MaxY = 0;
        /// <summary>
        /// Selects the finder and orientation offset of 4 instead of 6 and leaves out the reference
        /// grid.
        /// </summary>
        private bool m_IsCompact = false;

        /// <summary>
        /// One EMPTY, WHITE or BLACK value per cell; a coordinate that maps outside the fixed 151
        /// by 151 array throws IndexOutOfRangeException.
        /// </summary>
        int[,] m_BitMatrix = new int[151, 151];

        /// <summary>
        /// WHITE and BLACK equal the bit values 0 and 1, so placeDominos stores a read bit directly
        /// as a colour.
        /// </summary>
        const int EMPTY = -1;
        const int WHITE = 0;
        const int BLACK = 1;


        // ENCODE logic

        // symbol size columns
        const int SZ_LAYERS = 0;
        const int SZ_WIDTH = 1;
        const int SZ_HEIGHT = 2;
        const int SZ_CODEWORDS = 3;
        const int SZ_CODEWORD_BITS = 4;
        const int SZ_DATA_BITS = 5;
        const int SZ_DIGITS = 6;
        const int SZ_TEXT = 7;
        const int SZ_BYTES = 8;

        /// <summary>
        /// Nine values per row, read by the SZ_ column constants above.
        /// </summary>
        static readonly int[,] symbolSizes = { {1,15,15,17,6,102,13,12,6},
 {1,19,19,21,6,126,18,15,8}, {2,19,19,40,6,240,40,33,19}, {2,23,23,48,6,288,49,40,24},
 {3,23,23,51,8,408,70,57,33}, {3,27,27,60,8,480,84,68,40}, {4,27,27,76,8,608,110,89,53},
 {4,31,31,88,8,704,128,104,62}, {5,37,37,120,8,960,178,144,87}, {6,41,41,156,8,1248,232,187,114},
 {7,45,45,196,8,1568,294,236,145}, {8,49,49,240,8,1920,362,291,179}, {9,53,53,230,10,2300,433,348,214},
 {10,57,57,272,10,2720,516,414,256}, {11,61,61,316,10,3160,601,482,298}, {12,67,67,364,10,3640,691,554,343},
 {13,71,71,416,10,4160,793,636,394}, {14,75,75,470,10,4700,896,718,446}, {15,79,79,528,10,5280,1008,808,502},
 {16,83,83,588,10,5880,1123,900,559}, {17,87,87,652,10,6520,1246,998,621}, {18,91,91,720,10,7200,1378,1104,687},
 {19,95,95,790,10,7900,1511,1210,753}, {20,101,101,864,10,8640,1653,1324,824}, {21,105,105,940,10,9400,1801,1442,898},
 {22,109,109,1020,10,10200,1956,1566,976}, {23,113,113,920,12,11040,2116,1694,1056}, {24,117,117,992,12,11904,2281,1826,1138},
 {25,121,121,1066,12,12792,2452,1963,1224}, {26,125,125,1144,12,13728,2632,2107,1314}, {27,131,131,1224,12,14688,2818,2256,1407},
 {28,135,135,1306,12,15672,3007,2407,1501}, {29,139,139,1392,12,16704,3205,2565,1600}, {30,143,143,1480,12,17760,3409,2728,1702},
 {31,147,147,1570,12,18840,3616,2894,1806}, {32,151,151,1664,12,19968,3832,3067,1914} };

        // logic
        static readonly int[,] ld = { {0,-1,-1,-1,-1,-1},
 {1,32,32,32,13,32}, {2,65,97,1,3338,48}, {3,66,98,2,11808,49},
 {4,67,99,3,11296,50}, {5,68,100,4,14880,51}, {6,69,101,5,33,52}, {7,70,102,6,34,53},
 {8,71,103,7,35,54}, {9,72,104,8,36,55}, {10,73,105,9,37,56}, {11,74,106,10,38,57},
 {12,75,107,11,39,44}, {13,76,108,12,40,46}, {14,77,109,13,41,-1}, {15,78,110,27,42,-1},
 {16,79,111,28,43,-1}, {17,80,112,29,44,-1}, {18,81,113,30,45,-1}, {19,82,114,31,46,-1},
 {20,83,115,64,47,-1}, {21,84,116,92,58,-1}, {22,85,117,94,59,-1}, {23,86,118,95,60,-1},
 {24,87,119,96,61,-1}, {25,88,120,124,62,-1}, {26,89,121,126,63,-1}, {27,90,122,127,91,-1},
 {28,-1,-1,-1,93,-1}, {29,-1,-1,-1,123,-1}, {30,-1,-1,-1,125,-1}, {31,-1,-1,-1,-1,-1} };

        const int ENC_NORMAL = 0;
        const int ENC_BINARY = 1;

        const int d1 = 0;
        const int d8 = 1;
        const int d16 = 2;
        const int d24 = 3;
        const int d32 = 4;
        const int d40 = 5;
        const int d48 = 6;

        const int BINARY_LATCH_DATA1 = 29;

        const int BINARY_LATCH_DATA2 = 31;

        const int LATCH_DIGIT_ENC = 14;

        const int LATCH_BYTE_ENC = 0;

        const int LATCH_TO_ENC = 28;

        const int GOTO_DIGIT_ENC = 15;

        const int SHIFT_BYTE_ENC = 28;

        const int SHIFT_TO_BYTE_ENC = 29;

        const int LATCH_TO_BYTE_ENC = 30;

        const int LATCH_BINARY_ENC = 31;

        const int NC = -1;

        const int EP = 0;


        public BitMap()
        {
        }

        public void Init(int ww, int hh, bool compact)
        {
            w = ww;
            h = hh;
            m_IsCompact = compact;
            // Integer division centres the range: h = 15 gives 14 / 2 = 7, so rows run from -7 to
            // 7.
            m_MinY = -1 * ((h - 1) / 2);
            m_MinX = -1 * ((w - 1) / 2);
            m_MaxY = (h - 1) / 2;
            m_MaxX = (w - 1) / 2;

            // Resets the in-use part to EMPTY before any drawing; cells no later step reaches keep
            // -1.
            for (int x = 0; x < w; x++)
            {//cols
                for (int y = 0; y < h; y++)
                {
                    m_BitMatrix[x, y] = EMPTY;
                }
            }

            // The grid drawn after the finder crosses it along x = 0 and y = 0, but both make
            // those cells black where the other coordinate is even and white where it is odd, so
            // the finder is left unchanged.
            addFinder();
            addOrientationBits();
            if (!m_IsCompact)
            {
                addGrids();
            }
        }

        public void setBit(int x, int y, int value)
        {
            // Shifts centred coordinates to array indices, so x = MinX lands in column 0.
            m_BitMatrix[x + Math.Abs(m_MinX), y + Math.Abs(m_MinY)] = value;
        }

        public int getMinX()
        {
            return m_MinX;
        }

        public int getMinY()
        {
            return m_MinY;
        }

        public int getMaxX()
        {
            return m_MaxX;
        }

        public int getMaxY()
        {
            return m_MaxY;
        }

        public int getValueAt(int x, int y)
        {
            return m_BitMatrix[x + Math.Abs(m_MinX), y + Math.Abs(m_MinY)];
        }

        /// <summary>
        /// Colours each module within faoffset of the centre by its ring, the larger of |j| and
        /// |k|, with even rings black. The full offset of 6 gives a 13 by 13 square with a black
        /// centre and a black outer ring; the compact offset of 4 gives 9 by 9.
        /// </summary>
        public void addFinder()
        {
            int faoffset = 6;
            if (m_IsCompact)
            {
                faoffset = 4;
            }
            for (int j = -1 * faoffset; j <= faoffset; j++)
            {
                for (int k = -1 * faoffset; k <= faoffset; k++)
                {
                    int distance = Math.Abs(j);
                    if (Math.Abs(k) > distance)
                    {
                        distance = Math.Abs(k);
                    }
                    // Adding one makes ring 0 odd, so the centre comes out black, ring 1 white,
                    // ring 2 black and so on.
                    distance = distance + 1;
                    if (distance % 2 == 0)
                    {
                        setBit(j, k, WHITE);
                    }
                    else
                    {
                        setBit(j, k, BLACK);
                    }
                }
            }
        }

        //0,0 is center
        public void addOrientationBits()
        {
            // Marks three modules at each corner of the ring at distance ooffset + 1, just outside
            // the finder. With offset 6 the corner at (-7,7) gets no black module, (7,7) one,
            // (7,-7) two and (-7,-7) three, so no two corners match.
            int ooffset = 6;
            if (m_IsCompact)
            {
                ooffset = 4;
            }

            //x,y
            //1
            setBit(-1 * ooffset - 1, ooffset, WHITE);
            setBit(-1 * ooffset - 1, ooffset + 1, WHITE);


            //2
            setBit(-1 * ooffset, ooffset + 1, WHITE);
            //3
            setBit(ooffset + 1, ooffset + 1, WHITE);


            //4
            setBit(ooffset + 1, ooffset, BLACK);
            //5
            setBit(ooffset, ooffset + 1, WHITE);


            //6
            setBit(ooffset + 1, -1 * ooffset, BLACK);
            //7
            setBit(ooffset + 1, -1 * ooffset - 1, BLACK);


            //8
            setBit(ooffset, -1 * ooffset - 1, WHITE);
            setBit(-1 * ooffset, -1 * ooffset - 1, BLACK);

            //13
            setBit(-1 * ooffset - 1, -1 * ooffset - 1, BLACK);
            setBit(-1 * ooffset - 1, -1 * ooffset, BLACK);
        }

        /// <summary>
        /// Draws every row and column that is a multiple of 16, the axes included; a negative
        /// multiple such as -16 also has remainder 0. The colour alternates along each line, white
        /// where x + y is odd, so the centre is black.
        /// </summary>
        public void addGrids()
        {
            for (int x = m_MinX; x <= m_MaxX; x++)
            {//cols
                for (int y = m_MinY; y <= m_MaxY; y++)
                {
                    if ((x % 16 == 0) || (y % 16 == 0))
                    {
                        if ((x + y + 1) % 2 == 0)
                        {
                            setBit(x, y, WHITE);
                        }
                        else
                        {
                            setBit(x, y, BLACK);
                        }
                    }
                }
            }
        }

        //13.1 Figure 5. Figure 6. Figure 7. Figure 8
        public void placeModeMessage(BitString bs, bool compact)
        {
            // Writes 4 * (length / 4) bits from the front of bs onto the ring at distance ooffset
            // + 1, a quarter per side, stopping short of the three orientation modules at each
            // corner.
            int ooffset = 6;
            // A 40-bit message gives 10 modules per side; a 28-bit compact message gives 7.
            int size = bs.getLength() / 4;
            if (compact)
            {
                ooffset = 4;
            }
            // Full-range sides skip their middle module, which lies on the reference grid.
            int gridAt = compact ? size : size / 2;
            // Top side first, left to right along y = -ooffset - 1; the later sides continue round
            // the ring: right column with y rising, bottom row right to left, left column with y
            // falling.
            int y = -1 * ooffset - 1;
            int x = -1 * ooffset + 1;
            for (int k = 0; k < size; k++)
            {
                // Once bs is used up getAndRemoveBits returns 1, so missing bits come out black.
                if (bs.getAndRemoveBits(1) == 0)
                {
                    setBit(x + (k < gridAt ? k : k + 1), y, WHITE);
                }
                else
                {
                    setBit(x + (k < gridAt ? k : k + 1), y, BLACK);
                }
            }
            y = -1 * ooffset + 1;
            x = ooffset + 1;
            for (int k = 0; k < size; k++)
            {
                if (bs.getAndRemoveBits(1) == 0)
                {
                    setBit(x, y + (k < gridAt ? k : k + 1), WHITE);
                }
                else
                {
                    setBit(x, y + (k < gridAt ? k : k + 1), BLACK);
                }
            }
            y = ooffset + 1;
            x = -1 * ooffset + 1;
            // Counting k down reverses direction so the sequence keeps going round the ring.
            for (int k = size - 1; k >= 0; k--)
            {
                if (bs.getAndRemoveBits(1) == 0)
                {
                    setBit(x + (k < gridAt ? k : k + 1), y, WHITE);
                }
                else
                {
                    setBit(x + (k < gridAt ? k : k + 1), y, BLACK);
                }
            }
            y = -1 * ooffset + 1;
            x = -1 * ooffset - 1;
            for (int k = size - 1; k >= 0; k--)
            {
                if (bs.getAndRemoveBits(1) == 0)
                {
                    setBit(x, y + (k < gridAt ? k : k + 1), WHITE);
                }
                else
                {
                    setBit(x, y + (k < gridAt ? k : k + 1), BLACK);
                }
            }
        }

        /// <summary>
        /// Fills two-module layers outward from the mode message ring until a layer's outer row
        /// would pass MinY, taking bits from the end of bs. Each layer is four bands in turn, top,
        /// right, bottom, left, and each band also covers one corner, so together they tile the
        /// ring. The first full layer has rows -9, -8 and 8, 9 and the matching columns: four bands
        /// of 17 pairs, 136 modules, which is 19 squared minus 15 squared. Unless compact, modules
        /// on multiples of 16 are skipped.
        /// </summary>
        public void placeDominos(BitString bs, bool compact)
        {
            int yoffset = 6;
            if (compact)
            {
                yoffset = 4;
            }

            // Starts two rows outside the mode message ring at its left corner column: full gives
            // y = -9 and x = -7.
            int y = -1 * yoffset - 3;
            int x = -1 * yoffset - 1;
            int ymax = 0;
            int ymin = 0;
            int xmax = 0;
            int xmin = 0;
            while (y >= m_MinY)
            {
                ymax = y;
                ymin = y + 1;

                xmin = x;

                // If the inner row lies on a grid line both rows move one outward; if only the
                // outer one does, only it moves, so the pair straddles the line.
                if (ymin % 16 == 0)
                {
                    ymin = ymin - 1;
                    ymax = ymax - 1;
                }
                if (ymax % 16 == 0)
                {
                    ymax = ymax - 1;
                }

                // Each band runs out to the corner of the layer's outer ring, which lies as far
                // from the centre as its outer row or column, shifts included.
                xmax = Math.Abs(ymax);
                for (; xmin <= xmax;xmin++)
                {
                    if ((xmin % 16 != 0) || compact)
                    {
                        // getAndRemoveBitsFILO returns 0 once bs is empty, so any modules left
                        // over turn white; the inner module of each pair is written before the
                        // outer one.
                        setBit(xmin, ymin, bs.getAndRemoveBitsFILO(1));
                        setBit(xmin, ymax, bs.getAndRemoveBitsFILO(1));
                    }
                }


                // Right band: xmax is the inner column and xmin the outer, and y runs from just
                // below the top band out to the outer column's distance; in the first full layer
                // these are 8, 9 and y = -7..9.
                ymax = y + 2;
                xmin = Math.Abs(x) + 2;
                xmax = Math.Abs(x) + 1;
                if (xmax % 16 == 0)
                {
                    xmax = xmax + 1;
                    xmin++;
                }
                if (xmin % 16 == 0)
                {
                    xmin++;
                }
                int yLimit = xmin;
                while (ymax <= yLimit)
                {
                    if ((ymax % 16 != 0) || compact)
                    {
                        setBit(xmax, ymax, bs.getAndRemoveBitsFILO(1));
                        setBit(xmin, ymax, bs.getAndRemoveBitsFILO(1));
                    }
                    ymax++;
                }

                // The bottom band mirrors the top. Shifting over a grid line here also moves y
                // outward, which carries into the left band's end row and into the next layer.
                ymax = Math.Abs(y);
                ymin = Math.Abs(y + 1);
                xmin = Math.Abs(x);
                if (ymin % 16 == 0)
                {
                    ymin = ymin + 1;
                    ymax = ymax + 1;
                    y = y - 1;
                }
                if (ymax % 16 == 0)
                {
                    ymax = ymax + 1;
                    y = y - 1;
                }
                xmax = -1 * ymax;
                while (xmin >= xmax)
                {
                    if ((xmin % 16 != 0) || compact)
                    {
                        setBit(xmin, ymin, bs.getAndRemoveBitsFILO(1));
                        setBit(xmin, ymax, bs.getAndRemoveBitsFILO(1));
                    }
                    xmin--;
                }

                // Up from the row inside the bottom band's inner row.
                ymax = ymin - 1;
                // Left band: inner column x - 1 and outer x - 2, running down to y so it closes
                // the top-left corner. Its grid shifts also move x outward for the next layer.
                yLimit = y;
                xmin = x - 2;
                xmax = x - 1;
                if (xmax % 16 == 0)
                {
                    xmax = xmax - 1;
                    xmin = xmin - 1;
                    x = x - 1;
                }
                if (xmin % 16 == 0)
                {
                    xmin = xmin - 1;
                    x = x - 1;
                }
                while (ymax >= yLimit)
                {
                    if ((ymax % 16 != 0) || compact)
                    {
                        setBit(xmax, ymax, bs.getAndRemoveBitsFILO(1));
                        setBit(xmin, ymax, bs.getAndRemoveBitsFILO(1));
                    }
                    ymax--;
                }
                // Step out one layer: the second full layer starts at y = -11, x = -9.
                y = y - 2;
                x = x - 2;
            }

        }


    } //end bitmap

}; //end namespace
