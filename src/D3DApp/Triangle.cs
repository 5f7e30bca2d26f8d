using System.Drawing;
namespace Dalvolia.D3DApp
{
    /// <summary>
    /// Triangles used for LDraw type 3 lines
    /// </summary>
    [System.Serializable]
    public class Triangle
    {
        /// <summary>
        /// Corners in model coordinates, with one normal a corner.
        /// </summary>
        public Vector3D p1 { get; set; }
        public Vector3D p2 { get; set; }
        public Vector3D p3 { get; set; }
        public Vector3D n1 { get; set; }
        public Vector3D n2 { get; set; }
        public Vector3D n3 { get; set; }
        public Color color_ { get; set; }
    }
}
