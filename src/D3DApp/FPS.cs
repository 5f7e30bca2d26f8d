using System;

namespace Dalvolia.D3DApp
{
    /// <summary>
    /// An FPS counter, keeps you up to date with how fast you are rendering.
    /// </summary>
    public class FPS
    {
        public int Value { get; set; }
        int lastTick_;

        public void Update()
        {
            // Masking clears the sign bit so the tick stays non-negative after TickCount wraps; a
            // 16 ms gap gives Value = 1000 / 16 = 62.
            int tick = Environment.TickCount & Int32.MaxValue;
            if (tick != lastTick_)
                Value = 1000 /  (tick - lastTick_);
            lastTick_ = tick;
        }
    }
}
