/*
 * Turns lists of triangles and lines into Direct3D vertex buffers. Each buffer is described by a
 * VertexBufferInfo that holds everything needed to draw it later: primitive count, vertex format,
 * buffer and primitive type. CreateGeometry moves every point by subtracting middle, multiplies it
 * by scale and narrows the doubles to floats. It appends up to two entries to the caller's list:
 * first a triangle list with per-vertex normals and colors, then a line list with colors only.
 * CreateSphere fills a single entry with a tessellated sphere whose colors come from its normals
 * via ToColor. Every buffer is created write-only in the managed pool, locked over its whole
 * range, filled with one write and unlocked.
 */
using System;
using System.Collections.Generic;

namespace Dalvolia.D3DApp
{
    using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;
    using System.Drawing;

    /// <summary>
    /// Convert geometry to vertex buffer geometry
    /// </summary>
    public class Geometry
    {
        /// <summary>
        /// primCount_ counts primitives, not vertices: the buffer holds 3 vertices per triangle or
        /// 2 per line, and a renderer draws primCount_ primitives of primType_ from vbuffer_ using
        /// format_.
        /// </summary>
        public struct VertexBufferInfo
        {
            public int primCount_;
            public VertexFormats format_;
            public VertexBuffer vbuffer_;
            public PrimitiveType primType_;
        }

        /// <summary>
        /// Scales the absolute value of each component by 255 and truncates, with alpha 255. For
        /// example, the normal (-1, 0, 0.5) gives RGB (255, 0, 127). Components must lie within
        /// -1..1, because larger magnitudes exceed 255 and Color.FromArgb rejects them.
        /// </summary>
        static int ToColor(float r, float g, float b)
        {
            return Color.FromArgb((int)Math.Abs(r*255), (int)Math.Abs(g*255), (int)Math.Abs(b*255)).ToArgb();
        }

        /// <summary>
        /// Create vertex buffers for the triangles and the lines
        /// </summary>
        public static void CreateGeometry(Vector3D middle, float scale, List<Triangle> triangles, List<Line> lines,
            ref List<VertexBufferInfo> vList, Device device)
        {
            // An empty list adds no entry, so vList gains 0, 1 or 2 entries, and the triangle
            // entry always comes before the line entry.
            if (triangles.Count > 0)
            {
                VertexBufferInfo vInfo = new VertexBufferInfo();
                vInfo.primCount_ = triangles.Count;
                // Triangle k takes indices 3k..3k+2 in p1, p2, p3 order, which is the consecutive
                // layout that TriangleList expects.
                CustomVertex.PositionNormalColored[] verts = new CustomVertex.PositionNormalColored[vInfo.primCount_ * 3];

                // translate and scale points, then convert to directx points
                int at = 0;
                foreach (Triangle tri in triangles)
                {
                    double x, y, z;
                    ((tri.p1 - middle) * scale).Get(out x, out y, out z);
                    // Only positions are moved and scaled. Normals are copied as given, and all
                    // three vertices take the triangle's color.
                    verts[at++] = new CustomVertex.PositionNormalColored(Convert.ToSingle(x), Convert.ToSingle(y), Convert.ToSingle(z), Convert.ToSingle(tri.n1.x), Convert.ToSingle(tri.n1.y), Convert.ToSingle(tri.n1.z), tri.color_.ToArgb());

                    ((tri.p2 - middle) * scale).Get(out x, out y, out z);
                    verts[at++] = new CustomVertex.PositionNormalColored(Convert.ToSingle(x), Convert.ToSingle(y), Convert.ToSingle(z), Convert.ToSingle(tri.n2.x), Convert.ToSingle(tri.n2.y), Convert.ToSingle(tri.n2.z), tri.color_.ToArgb());

                    ((tri.p3 - middle) * scale).Get(out x, out y, out z);
                    verts[at++] = new CustomVertex.PositionNormalColored(Convert.ToSingle(x), Convert.ToSingle(y), Convert.ToSingle(z), Convert.ToSingle(tri.n3.x), Convert.ToSingle(tri.n3.y), Convert.ToSingle(tri.n3.z), tri.color_.ToArgb());
                }

                // set up a vertex buffer
                vInfo.vbuffer_ = new VertexBuffer(typeof(CustomVertex.PositionNormalColored),
                    vInfo.primCount_ * 3, device, Usage.WriteOnly,
                    CustomVertex.PositionNormalColored.Format, Pool.Managed);

                // Locking with offset 0 and size 0 locks the whole buffer, whose size was set from
                // the same vertex count as verts.Length, so the single write fills it exactly.
                GraphicsStream vertexData = vInfo.vbuffer_.Lock(0, 0, LockFlags.None);
                vertexData.Write(verts); // upload vertex list
                vInfo.vbuffer_.Unlock();
                vInfo.format_ = CustomVertex.PositionNormalColored.Format;
                vInfo.primType_ = PrimitiveType.TriangleList;
                // vList is only appended to, so entries already in the caller's list are kept.
                vList.Add(vInfo);
            }

            if (lines.Count == 0)
                return;

            {
                VertexBufferInfo vInfo = new VertexBufferInfo();
                vInfo.primCount_ = lines.Count;
                // Line k takes indices 2k and 2k+1, the pairs that LineList joins.
                CustomVertex.PositionColored[] verts = new CustomVertex.PositionColored[lines.Count*2];

                // translate and scale points, then convert to directx points
                int at = 0;
                foreach (Line ln in lines)
                {
                    double x, y, z;
                    ((ln.p1 - middle) * scale).Get(out x, out y, out z);
                    // Line vertices carry no normal, only a position and the line's color.
                    verts[at++] = new CustomVertex.PositionColored(Convert.ToSingle(x), Convert.ToSingle(y), Convert.ToSingle(z), ln.color.ToArgb());

                    ((ln.p2 - middle) * scale).Get(out x, out y, out z);
                    verts[at++] = new CustomVertex.PositionColored(Convert.ToSingle(x), Convert.ToSingle(y), Convert.ToSingle(z), ln.color.ToArgb());
                }

                // set up a vertex buffer
                vInfo.vbuffer_ = new VertexBuffer(typeof(CustomVertex.PositionColored),
                    vInfo.primCount_*2, device, Usage.WriteOnly,
                    CustomVertex.PositionColored.Format, Pool.Managed);

                GraphicsStream vertexData = vInfo.vbuffer_.Lock(0, 0, LockFlags.None);
                vertexData.Write(verts); // upload vertex list
                vInfo.vbuffer_.Unlock();
                vInfo.format_ = CustomVertex.PositionColored.Format;
                vInfo.primType_ = PrimitiveType.LineList;
                vList.Add(vInfo);
            }
        }

        /// <summary>
        /// u splits longitude over 0..2π around the z axis, and v splits latitude from the +z pole
        /// (tv = 0) to the -z pole (tv = π). Each (i, j) cell yields two triangles, which gives
        /// u*v*2 primitives and 6 vertices per cell. For example, u = 4 and v = 2 give 16 triangles
        /// and 48 vertices. vInfo is passed by ref, and all four of its fields are overwritten.
        /// </summary>
        public static void CreateSphere(int u, int v, float radius, ref VertexBufferInfo vInfo,Device device)
        {
            vInfo.primCount_ = u*v*2;

            CustomVertex.PositionNormalColored[] verts = new CustomVertex.PositionNormalColored[vInfo.primCount_*3];

            double pi = Math.PI;
            float x, y, z, nx, ny, nz, tu, tv;

            for (int i = 0; i < u; i++)
            {
                for (int j = 0; j < v; j++)
                {
                    // Cells are laid out with i varying fastest, so the six-slot blocks cover
                    // indices 0..u*v*6-1 with no gaps or overlap.
                    int index = (i + j*u)*6;
                    // triangle 1, # 3i,  0
                    tu = i; tu /= u; tu *= 2.0f * (float)pi;
                    // At j = 0, tv is 0 for both i and i+1, so those two corners meet at the +z
                    // pole and that row's first triangle has two equal corners.
                    tv = j; tv /= v; tv *= (float)pi;

                    // Unit normal from spherical angles. The position is this normal times radius,
                    // so the sphere is centred on the origin.
                    nx = (float)(Math.Cos(tu) * Math.Sin(tv));
                    ny = (float)(Math.Sin(tu) * Math.Sin(tv));
                    nz = (float)(Math.Cos(tv));

                    x = radius * nx;
                    y = radius * ny;
                    z = radius * nz;

                    // The slots form the triangles (i,j),(i,j+1),(i+1,j) in slots 0, 1, 2 and
                    // (i+1,j),(i,j+1),(i+1,j+1) in slots 3, 4, 5.
                    verts[index] = new CustomVertex.PositionNormalColored(x, y, z, nx, ny, nz, ToColor(nx, ny, nz));

                    // i+1,j
                    tu = i + 1;
                    tu /= u;
                    // When i = u-1, tu reaches 2π, which is the same direction as tu = 0 apart
                    // from rounding, so the last column closes the seam.
                    tu *= 2.0f * (float)pi;
                    tv = j;
                    tv /= v;
                    tv *= (float)pi;

                    nx = (float)(Math.Cos(tu) * Math.Sin(tv));
                    ny = (float)(Math.Sin(tu) * Math.Sin(tv));
                    nz = (float)(Math.Cos(tv));

                    x = radius * nx;
                    y = radius * ny;
                    z = radius * nz;
                    verts[index + 2] = new CustomVertex.PositionNormalColored(x, y, z, nx, ny, nz,ToColor(nx,ny,nz));

                    // Corner (i+1, j) belongs to both triangles, so it is written to slots 2 and
                    // 3.
                    verts[index + 3] = new CustomVertex.PositionNormalColored(x, y, z, nx, ny, nz, ToColor(nx,ny,nz));

                    // i+1,j+1
                    tu = i + 1; tu /= u; tu *= 2.0f * (float)pi;
                    tv = j + 1; tv /= v; tv *= (float)pi;

                    nx = (float)(Math.Cos(tu) * Math.Sin(tv));
                    ny = (float)(Math.Sin(tu) * Math.Sin(tv));
                    nz = (float)(Math.Cos(tv));

                    x = radius * nx;
                    y = radius * ny;
                    z = radius * nz;
                    // Corner (i+1, j+1) appears only in the second triangle.
                    verts[index + 5] = new CustomVertex.PositionNormalColored(x, y, z, nx, ny, nz, ToColor(nx,ny,nz));

                    // i,j+1
                    tu = i; tu /= u; tu *= 2.0f * (float)pi;
                    tv = j + 1; tv /= v; tv *= (float)pi;

                    nx = (float)(Math.Cos(tu) * Math.Sin(tv));
                    ny = (float)(Math.Sin(tu) * Math.Sin(tv));
                    nz = (float)(Math.Cos(tv));

                    x = radius * nx;
                    y = radius * ny;
                    z = radius * nz;

                    verts[index + 1] = new CustomVertex.PositionNormalColored(x, y, z, nx, ny, nz, ToColor(nx,ny,nz));

                    // Corner (i, j+1) is shared too, in slots 1 and 4.
                    verts[index + 4] = new CustomVertex.PositionNormalColored(x, y, z, nx, ny, nz,ToColor(nx,ny,nz));

                }
            }

            // set up a vertex buffer
            vInfo.vbuffer_ = new VertexBuffer(typeof(CustomVertex.PositionNormalColored),
                vInfo.primCount_ * 3, device, Usage.WriteOnly,
                CustomVertex.PositionNormalColored.Format, Pool.Managed);

            GraphicsStream vertexData = vInfo.vbuffer_.Lock(0, 0, LockFlags.None);
            vertexData.Write(verts);
            vInfo.vbuffer_.Unlock();

            vInfo.format_ = CustomVertex.PositionNormalColored.Format;
            vInfo.primType_ = PrimitiveType.TriangleList;
        }
    }

}
