/*
 * Holds a 4x4 matrix of doubles stored row-major in 16 slots, starting as the identity. Get and
 * Set mask row and column with &3, so out-of-range indices wrap instead of throwing. Transforming
 * a vector computes only x, y and z from the first three rows and never reads the bottom row,
 * which is where the (0,0,0,1) assumption enters. Every product builds a new matrix and leaves its
 * operands unchanged.
 */
using Microsoft.DirectX;

namespace Dalvolia.D3DApp
{
    /// <summary>
    /// Holds a matrix. 
    /// 
    /// Note that other code assumes the bottom-row is (0,0,0,1), so don't change these values
    /// </summary>
	public class Matrix3D
	{
        /// <summary>
        /// Holds (row*4+col), row,col=0..3
        /// </summary>
		double[] mat_;

		public Matrix3D()
		{
			mat_ = new double[16];
			for(int i=0;i<16;i++)
                mat_[i] = 0.0;
            // Slots 0, 5, 10 and 15 form the diagonal.
            mat_[0] = mat_[5] = mat_[10] = mat_[15] = 1.0;
		}

		public void Set(int row, int column, double value)
		{
            // Masking wraps indices: row 5 addresses row 1, and -1 addresses row 3.
            mat_[((row & 3) * 4) + (column & 3)] = value;
		}

        public double Get(int row, int column)
		{
            return mat_[((row & 3) * 4) + (column & 3)];
		}


        /// <summary>
        /// Column 3 is added in proportion to v.w, so translation only applies when w is nonzero.
        /// </summary>
        public static Vector3D operator *(Matrix3D m, Vector3D v)
		{
            return new Vector3D(m.mat_[0] * v.x + m.mat_[1] * v.y +
                                m.mat_[2] * v.z + m.mat_[3] * v.w,
                                m.mat_[4] * v.x + m.mat_[5] * v.y +
                                m.mat_[6] * v.z + m.mat_[7] * v.w,
                                m.mat_[8] * v.x + m.mat_[9] * v.y +
                                m.mat_[10] * v.z + m.mat_[11] * v.w);
		}

        /// <summary>
        /// Scales all 16 entries including the bottom row, so the identity times 2 has 2 in all
        /// four diagonal slots.
        /// </summary>
        public static Matrix3D operator *(Matrix3D m, double r)
		{
			Matrix3D result = new Matrix3D();
			for(int row=0;row<4;row++)
				for(int col=0;col<4;col++)
					result.Set(row,col,m.Get(row,col)*r);
			return result;
		}

        /// <summary>
        /// Each entry is a row of m1 times a column of m2. With a vector on the right, m2 acts
        /// first. Every identity entry in result is overwritten.
        /// </summary>
        public static Matrix3D operator *(Matrix3D m1, Matrix3D m2)
		{
			Matrix3D result = new Matrix3D();
			for(int row=0;row<4;row++)
				for(int col=0;col<4;col++)
				{
					double val=0.0;
					for(int k=0;k<4;k++)
						val += m1.Get(row,k)*m2.Get(k,col);
					result.Set(row,col,val);
				}
			return result;
		}

		/// <summary>
		/// The full 24-term expansion with one term per permutation of columns. For the identity,
		/// only the final term mat_[0]*mat_[5]*mat_[10]*mat_[15] is nonzero, giving 1.
		/// </summary>
		public double Det()
		{
			return
                mat_[12] * mat_[9] * mat_[6] * mat_[3] - mat_[8] * mat_[13] * mat_[6] * mat_[3] -
                mat_[12] * mat_[5] * mat_[10] * mat_[3] + mat_[4] * mat_[13] * mat_[10] * mat_[3] +
                mat_[8] * mat_[5] * mat_[14] * mat_[3] - mat_[4] * mat_[9] * mat_[14] * mat_[3] -
                mat_[12] * mat_[9] * mat_[2] * mat_[7] + mat_[8] * mat_[13] * mat_[2] * mat_[7] +
                mat_[12] * mat_[1] * mat_[10] * mat_[7] - mat_[0] * mat_[13] * mat_[10] * mat_[7] -
                mat_[8] * mat_[1] * mat_[14] * mat_[7] + mat_[0] * mat_[9] * mat_[14] * mat_[7] +
                mat_[12] * mat_[5] * mat_[2] * mat_[11] - mat_[4] * mat_[13] * mat_[2] * mat_[11] -
                mat_[12] * mat_[1] * mat_[6] * mat_[11] + mat_[0] * mat_[13] * mat_[6] * mat_[11] +
                mat_[4] * mat_[1] * mat_[14] * mat_[11] - mat_[0] * mat_[5] * mat_[14] * mat_[11] -
                mat_[8] * mat_[5] * mat_[2] * mat_[15] + mat_[4] * mat_[9] * mat_[2] * mat_[15] +
                mat_[8] * mat_[1] * mat_[6] * mat_[15] - mat_[0] * mat_[9] * mat_[6] * mat_[15] -
                mat_[4] * mat_[1] * mat_[10] * mat_[15] + mat_[0] * mat_[5] * mat_[10] * mat_[15];
		}


    }
}
