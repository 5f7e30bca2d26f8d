using System.Threading;
using Dalvolia.D3DApp;
using Xunit;

namespace Dalvolia.Tests
{
    public class FPSTests
    {
        [Fact]
        public void ValueIsFramesPerSecondOverTheGap()
        {
            FPS fps = new FPS();
            fps.Update();
            Thread.Sleep(100);
            fps.Update();
            // 1000 / 100 = 10; TickCount may make the gap 99, a busy machine may make it longer
            Assert.InRange(fps.Value, 4, 10);
        }
    }
}
