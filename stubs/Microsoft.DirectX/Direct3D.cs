// Stand-in for Managed DirectX's Direct3D: a device that draws nothing and vertex buffers held in
// memory, with only the members that Dalvolia uses.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.DirectX.Direct3D
{
    [Flags]
    public enum VertexFormats
    {
        Position = 0x002,
        Normal = 0x010,
        Diffuse = 0x040,
    }

    public enum PrimitiveType
    {
        LineList = 2,
        TriangleList = 4,
    }

    public enum Usage
    {
        WriteOnly = 8,
    }

    public enum Pool
    {
        Managed = 1,
    }

    public enum LockFlags
    {
        None = 0,
    }

    /// <summary>
    /// Stand-in for a rendering device: there is nothing to draw on.
    /// </summary>
    public class Device
    {
        public Device()
        {
        }
    }

    /// <summary>
    /// Vertex layouts; Color is a packed ARGB value.
    /// </summary>
    public static class CustomVertex
    {
        public struct PositionNormalColored
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Normal | VertexFormats.Diffuse;
            public float X, Y, Z, Nx, Ny, Nz;
            public int Color;

            public PositionNormalColored(float x, float y, float z, float nx, float ny, float nz, int color)
            {
                X = x; Y = y; Z = z;
                Nx = nx; Ny = ny; Nz = nz;
                Color = color;
            }
        }

        public struct PositionColored
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse;
            public float X, Y, Z;
            public int Color;

            public PositionColored(float x, float y, float z, int color)
            {
                X = x; Y = y; Z = z;
                Color = color;
            }
        }
    }

    /// <summary>
    /// Holds numVerts vertices of one type; offsets and sizes are in bytes, as in Direct3D.
    /// </summary>
    public class VertexBuffer
    {
        Array vertices_;
        int stride_;

        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
        {
            vertices_ = Array.CreateInstance(typeVertexType, numVerts);
            stride_ = Marshal.SizeOf(typeVertexType);
        }

        /// <summary>
        /// Locks sizeToLock bytes from offsetToLock for writing; a size of 0 locks the rest of the buffer.
        /// </summary>
        public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags)
        {
            int start = offsetToLock / stride_;
            int end = sizeToLock == 0 ? vertices_.Length : start + sizeToLock / stride_;
            return new GraphicsStream(vertices_, start, Math.Min(end, vertices_.Length));
        }

        /// <summary>
        /// Reads back the vertices from offsetToLock as an array of typeVertex with the given length.
        /// </summary>
        public Array Lock(int offsetToLock, Type typeVertex, LockFlags flags, params int[] ranks)
        {
            Array result = Array.CreateInstance(typeVertex, ranks);
            Array.Copy(vertices_, offsetToLock / stride_, result, 0, result.Length);
            return result;
        }

        public void Unlock()
        {
        }
    }
}
