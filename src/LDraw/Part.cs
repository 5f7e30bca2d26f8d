using System;
using System.Collections.Generic;
using Dalvolia.D3DApp;

namespace Dalvolia.LDraw
{
    /// <summary>
    /// One 'part' of an image
    /// </summary>
    [Serializable]
    public class Part
    {
        // lines are LDRaw lines between two points, tris are collections of 3 vertices

        List<Triangle> triangles_;
        /// <summary>
        /// A part keeps its triangles and its edge lines in separate lists so each can go into its
        /// own vertex buffer.
        /// </summary>
        List<Line> lines_;

        public Part()
        {
            triangles_ = new List<Triangle>();
            lines_ = new List<Line>();
        }

        public void Add(Line line)
        {
            lines_.Add(line);
        }

        public void Add(Triangle tri)
        {
            triangles_.Add(tri);
        }


        public void GetGeometry(out List<Triangle> tris, out List<Line> lines)
        {
            // Returns the live lists, not copies, so the caller sees later additions.
            tris = triangles_;
            lines = lines_;
        }



    }
}
