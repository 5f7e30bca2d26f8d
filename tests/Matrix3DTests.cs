/*
 * Tests Matrix3D: which matrix a product applies first, Set and Get reducing out-of-range indices,
 * scaling every entry by a number, and the determinant of a known and a singular matrix.
 */
using Dalvolia.D3DApp;
using Xunit;

namespace Dalvolia.Tests
{
    public class Matrix3DTests
    {
        /// <summary>
        /// Copies a row-major array entry by entry through Set(row, col).
        /// </summary>
        static Matrix3D FromRows(double[,] rows)
        {
            Matrix3D m = new Matrix3D();
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 4; col++)
                    m.Set(row, col, rows[row, col]);
            return m;
        }

        [Fact]
        public void ProductAppliesTheRightMatrixFirst()
        {
            // m1 turns 90 degrees about z, m2 moves by (1, 2, 3)
            Matrix3D turn = FromRows(new double[,] { { 0, -1, 0, 0 }, { 1, 0, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } });
            Matrix3D move = FromRows(new double[,] { { 1, 0, 0, 1 }, { 0, 1, 0, 2 }, { 0, 0, 1, 3 }, { 0, 0, 0, 1 } });

            // The right-hand matrix acts first: (1, 0, 0) moves to (2, 2, 3), then the turn maps
            // (x, y) to (-y, x), giving (-2, 2, 3).
            Vector3D p = (turn * move) * new Vector3D(1, 0, 0);

            Assert.Equal(-2, p.x, 9);
            Assert.Equal(2, p.y, 9);
            Assert.Equal(3, p.z, 9);
        }

        [Fact]
        public void SetAndGetMaskRowAndColumn()
        {
            Matrix3D m = new Matrix3D();
            // Indices are expected to keep only their low two bits. 5 & 3 = 1 and 6 & 3 = 2, and
            // -3 in two's complement also gives 1.
            m.Set(5, 6, 7.0);
            Assert.Equal(7.0, m.Get(1, 2));
            Assert.Equal(7.0, m.Get(-3, 2));
        }

        [Fact]
        public void ScalingByANumberScalesEveryEntry()
        {
            Matrix3D m = new Matrix3D();
            m.Set(0, 3, 4.0);
            // The new matrix is expected to hold 1 at (3, 3) and 0 at (3, 0), so scaling gives 2
            // and 0 there.
            Matrix3D scaled = m * 2.0;
            Assert.Equal(8.0, scaled.Get(0, 3));
            Assert.Equal(2.0, scaled.Get(3, 3));
            Assert.Equal(0.0, scaled.Get(3, 0));
        }

        [Fact]
        public void DetIsKnownValueAndZeroWhenSingular()
        {
            Matrix3D m = FromRows(new double[,] { { 2, 0, 1, 3 }, { 1, 3, 2, 0 }, { 0, 1, 4, 2 }, { 3, 1, 0, 1 } });
            Assert.Equal(-33.0, m.Det(), 9);

            // The third row repeats the first, so the determinant must be zero.
            Matrix3D singular = FromRows(new double[,] { { 2, 0, 1, 3 }, { 1, 3, 2, 0 }, { 2, 0, 1, 3 }, { 3, 1, 0, 1 } });
            Assert.Equal(0.0, singular.Det(), 9);
        }
    }
}
