using System.Drawing;
namespace Dalvolia.D3DApp
{
    /// <summary>
    /// Edges used for LDraw type 2 lines
    /// </summary>
    [System.Serializable]
    public class Line
    {
        /// <summary>
        /// Endpoints of the edge, in model coordinates before any centring or scaling.
        /// </summary>
        public Vector3D p1 { get; set; }
        public Vector3D p2 { get; set; }
        public Color color { get; set; }
    }
}
