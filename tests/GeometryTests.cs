/*
 * Tests that Geometry.CreateGeometry puts all triangles into one TriangleList buffer and all lines
 * into one LineList buffer, triangles first. Each position becomes (point - middle) * scale, while
 * normals and colours are copied unchanged. Without triangles, only the line buffer is added. It
 * also checks that CreateSphere places every vertex on the radius and colours it from its normal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Dalvolia.D3DApp;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace Dalvolia.Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// With scale 0.5 the expected position is (p - (10, 20, 30)) * 0.5.
        /// </summary>
        static readonly Vector3D middle_ = new Vector3D(10, 20, 30);

        /// <summary>
        /// The parameter at replaces a different coordinate in each corner, so the two triangles
        /// differ. Each corner gets its own axis as a normal, so swapped corners or normals would
        /// fail the checks.
        /// </summary>
        static Triangle MakeTriangle(double at, Color color)
        {
            return new Triangle
            {
                p1 = new Vector3D(at, 20, 30), p2 = new Vector3D(14, at, 30), p3 = new Vector3D(10, 20, at),
                n1 = new Vector3D(0, 0, 1), n2 = new Vector3D(0, 1, 0), n3 = new Vector3D(1, 0, 0),
                color_ = color,
            };
        }

        static Line MakeLine(double at)
        {
            return new Line { p1 = new Vector3D(at, 20, 30), p2 = new Vector3D(10, 20, at), color = Color.Gray };
        }

        /// <summary>
        /// For example, corner (12, 20, 30) is expected at (1, 0, 0), and corner (10, 20, 16) at
        /// (0, 0, -7). Values must match to 5 decimal places.
        /// </summary>
        static void AssertPosition(Vector3D p, float x, float y, float z)
        {
            // (p - middle) * 0.5
            Assert.Equal((p.x - 10) * 0.5, x, 5);
            Assert.Equal((p.y - 20) * 0.5, y, 5);
            Assert.Equal((p.z - 30) * 0.5, z, 5);
        }

        [Fact]
        public void CreateGeometryCentresAndScalesTrianglesAndLines()
        {
            List<Triangle> tris = new List<Triangle> { MakeTriangle(12, Color.Red), MakeTriangle(16, Color.Blue) };
            List<Line> lines = new List<Line> { MakeLine(18), MakeLine(22), MakeLine(26) };
            List<Geometry.VertexBufferInfo> vList = new List<Geometry.VertexBufferInfo>();

            // vList starts empty and is passed by ref, so the buffers found afterwards are the
            // ones CreateGeometry added.
            Geometry.CreateGeometry(middle_, 0.5f, tris, lines, ref vList, new Device());

            Assert.Equal(2, vList.Count);
            Assert.Equal(PrimitiveType.TriangleList, vList[0].primType_);
            Assert.Equal(2, vList[0].primCount_);
            // Six vertices are read back: two triangles with three corners each.
            var verts = (CustomVertex.PositionNormalColored[])vList[0].vbuffer_.Lock(0, typeof(CustomVertex.PositionNormalColored), LockFlags.None, 6);
            for (int t = 0; t < 2; t++)
            {
                Triangle tri = tris[t];
                Vector3D[] corners = { tri.p1, tri.p2, tri.p3 };
                Vector3D[] normals = { tri.n1, tri.n2, tri.n3 };
                for (int c = 0; c < 3; c++)
                {
                    // Triangle t's corners are expected at t * 3 + c, in the order p1, p2, p3.
                    CustomVertex.PositionNormalColored v = verts[t * 3 + c];
                    AssertPosition(corners[c], v.X, v.Y, v.Z);
                    // Normals are expected unmoved and unscaled, unlike the positions.
                    Assert.Equal(new[] { normals[c].x, normals[c].y, normals[c].z }, new double[] { v.Nx, v.Ny, v.Nz });
                    Assert.Equal(tri.color_.ToArgb(), v.Color);
                }
            }

            Assert.Equal(PrimitiveType.LineList, vList[1].primType_);
            Assert.Equal(3, vList[1].primCount_);
            // Three lines with two ends each give six vertices.
            var ends = (CustomVertex.PositionColored[])vList[1].vbuffer_.Lock(0, typeof(CustomVertex.PositionColored), LockFlags.None, 6);
            for (int l = 0; l < 3; l++)
            {
                // Line l's ends are expected at l * 2 (p1) and l * 2 + 1 (p2).
                AssertPosition(lines[l].p1, ends[l * 2].X, ends[l * 2].Y, ends[l * 2].Z);
                AssertPosition(lines[l].p2, ends[l * 2 + 1].X, ends[l * 2 + 1].Y, ends[l * 2 + 1].Z);
                Assert.Equal(Color.Gray.ToArgb(), ends[l * 2 + 1].Color);
            }
        }

        [Fact]
        public void CreateGeometryWithoutTrianglesGivesTheLineBufferAlone()
        {
            List<Geometry.VertexBufferInfo> vList = new List<Geometry.VertexBufferInfo>();
            // An empty triangle list must add no triangle buffer, which leaves the line buffer as
            // the only entry.
            Geometry.CreateGeometry(middle_, 0.5f, new List<Triangle>(), new List<Line> { MakeLine(18) }, ref vList, new Device());

            Assert.Single(vList);
            Assert.Equal(PrimitiveType.LineList, vList[0].primType_);
            Assert.Equal(1, vList[0].primCount_);
        }

        [Fact]
        public void CreateSphereGivesATriangleListOnTheRadius()
        {
            Geometry.VertexBufferInfo info = new Geometry.VertexBufferInfo();
            Geometry.CreateSphere(8, 4, 2.0f, ref info, new Device());

            Assert.Equal(PrimitiveType.TriangleList, info.primType_);
            // 8 and 4 give 64 triangles, so the 192 vertices read below are 64 * 3.
            Assert.Equal(64, info.primCount_);
            Assert.Equal(CustomVertex.PositionNormalColored.Format, info.format_);
            var verts = (CustomVertex.PositionNormalColored[])info.vbuffer_.Lock(0, typeof(CustomVertex.PositionNormalColored), LockFlags.None, 192);
            foreach (CustomVertex.PositionNormalColored v in verts)
            {
                // Every vertex lies at the radius, 2.0, from the origin.
                Assert.Equal(2.0, Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z), 5);
                // The colour is each normal component's absolute value times 255, truncated. A
                // normal of (0, -1, 0), for example, gives (0, 255, 0) with full alpha.
                Color expected = Color.FromArgb((int)Math.Abs(v.Nx * 255), (int)Math.Abs(v.Ny * 255), (int)Math.Abs(v.Nz * 255));
                Assert.Equal(expected.ToArgb(), v.Color);
            }
        }
    }
}
