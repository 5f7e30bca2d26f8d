/*
 * Reads colour definitions from the file named by the first argument and sets the current colour
 * from the second. It then builds a 40 by 40 plate of two triangles in colour code 16 with four
 * edge lines in code 24, and hands each part's triangles and lines to Geometry.CreateGeometry. It
 * prints the first vertex of every buffer that comes back, then builds a sphere and prints its
 * primitive type and count. SetColor has to run before the plate is built, because codes 16 and 24
 * are resolved into fixed Color values when each triangle and line is made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalvolia.D3DApp;
using Dalvolia.LDraw;
using Microsoft.DirectX.Direct3D;

namespace Dalvolia.Example
{
    /// <summary>
    /// Reads a colour file, builds a square plate in the chosen colour and prints what Geometry makes
    /// of it and of a sphere.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // Both the colour file and the colour to use are needed, so anything shorter prints
            // usage and stops.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: dotnet run --project example -- <colour file> <colour code or name>");
                return;
            }

            ColorMgr colors = new ColorMgr();
            int defined = 0;
            foreach (string line in File.ReadLines(args[0]))
            {
                // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps
                // between runs of spaces, so a blank line gives no words.
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                // The count only includes lines that ParseColor accepts; comments and other lines
                // return false and are skipped.
                if (words.Length > 0 && colors.ParseColor(words))
                    defined++;
            }
            Console.WriteLine("{0} colours defined", defined);
            // ColorMgrTests show that code 16 then gives this colour and code 24 gives its edge
            // colour.
            colors.SetColor(args[1]);

            // a square plate of two triangles facing down, and its four edges
            Vector3D[] corners = { new Vector3D(0, 0, 0), new Vector3D(40, 0, 0), new Vector3D(40, 0, 40), new Vector3D(0, 0, 40) };
            Vector3D down = new Vector3D(0, -1, 0);
            PartMgr partMgr = new PartMgr();
            // With t = 1 the triangle uses corners 0, 1, 2, and with t = 2 it uses corners 0, 2,
            // 3, so the two triangles split the square along the diagonal from corner 0 to corner
            // 2.
            for (int t = 1; t <= 2; t++)
                partMgr.Add(new Triangle { p1 = corners[0], p2 = corners[t], p3 = corners[t + 1], n1 = down, n2 = down, n3 = down, color_ = colors.GetColor("16") });
            // The modulo wraps the last edge from corner 3 back to corner 0, which closes the
            // outline with four lines.
            for (int i = 0; i < 4; i++)
                partMgr.Add(new Line { p1 = corners[i], p2 = corners[(i + 1) % 4], color = colors.GetColor("24") });

            Device device = new Device();
            List<Part> parts;
            // StartPart is never called, so per PartMgrTests every triangle and line added above
            // lands in the first part.
            partMgr.GetParts(out parts);
            foreach (Part part in parts)
            {
                List<Triangle> tris;
                List<Line> lines;
                part.GetGeometry(out tris, out lines);
                List<Geometry.VertexBufferInfo> buffers = new List<Geometry.VertexBufferInfo>();
                // The centre (20, 0, 20) is the middle of the plate. GeometryTests expect
                // positions to become (p - centre) * scale, so corner (40, 0, 40) comes out as (1,
                // 0, 1).
                Geometry.CreateGeometry(new Vector3D(20, 0, 20), 0.05f, tris, lines, ref buffers, device);
                foreach (Geometry.VertexBufferInfo info in buffers)
                    PrintFirstVertex(info);
            }

            Geometry.VertexBufferInfo sphere = new Geometry.VertexBufferInfo();
            // GeometryTests show that 8 and 4 give 64 triangles; the third argument is the radius.
            Geometry.CreateSphere(8, 4, 1, ref sphere, device);
            Console.WriteLine("sphere: {0} {1}", sphere.primType_, sphere.primCount_);
        }

        /// <summary>
        /// Prints the buffer's primitive type and count, and its first vertex as read back from it.
        /// </summary>
        static void PrintFirstVertex(Geometry.VertexBufferInfo info)
        {
            // GeometryTests read triangle-list buffers as PositionNormalColored and line-list
            // buffers as PositionColored, so the primitive type decides which layout to read back.
            Type vertexType = info.primType_ == PrimitiveType.TriangleList
                ? typeof(CustomVertex.PositionNormalColored) : typeof(CustomVertex.PositionColored);
            // A rank of 1 reads back a single vertex from byte offset 0.
            object first = info.vbuffer_.Lock(0, vertexType, LockFlags.None, 1).GetValue(0);
            info.vbuffer_.Unlock();

            float x, y, z;
            int color;
            if (first is CustomVertex.PositionNormalColored tri)
            {
                x = tri.X; y = tri.Y; z = tri.Z; color = tri.Color;
            }
            else
            {
                CustomVertex.PositionColored end = (CustomVertex.PositionColored)first;
                x = end.X; y = end.Y; z = end.Z; color = end.Color;
            }
            // X8 shows the packed ARGB int as eight hex digits, with alpha first.
            Console.WriteLine("{0} {1}: first vertex ({2}, {3}, {4}) colour {5:X8}", info.primType_, info.primCount_, x, y, z, color);
        }
    }
}
