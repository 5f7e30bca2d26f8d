using System;

namespace Dalvolia.D3DApp
{
    /// <summary>
    /// A point or direction in homogeneous coordinates; w is 1 so that a matrix's fourth column
    /// moves the point.
    /// </summary>
    [Serializable]
    public class Vector3D
    {
        public double x;
        public double y;
        public double z;
        public double w;

        public Vector3D(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            w = 1.0;
        }

        public static Vector3D operator -(Vector3D a, Vector3D b)
        {
            return new Vector3D(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3D operator *(Vector3D v, double r)
        {
            return new Vector3D(v.x * r, v.y * r, v.z * r);
        }

        public void Get(out double x, out double y, out double z)
        {
            x = this.x;
            y = this.y;
            z = this.z;
        }
    }
}
