// Stand-in for Managed DirectX's GraphicsStream: writes into the vertex array of a locked buffer.
using System;

namespace Microsoft.DirectX
{
    /// <summary>
    /// The locked part of a buffer; each Write goes on where the last one ended.
    /// </summary>
    public class GraphicsStream
    {
        Array target_;
        int position_;
        int end_;

        internal GraphicsStream(Array target, int start, int end)
        {
            target_ = target;
            position_ = start;
            end_ = end;
        }

        /// <summary>
        /// Copies the elements into the buffer; writing past the locked part fails.
        /// </summary>
        public void Write(Array value)
        {
            if (position_ + value.Length > end_)
                throw new InvalidOperationException("Write goes past the end of the locked buffer");
            Array.Copy(value, 0, target_, position_, value.Length);
            position_ += value.Length;
        }
    }
}
