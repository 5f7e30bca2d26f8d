/*
 * Checks that PartMgr adds triangles and lines to the newest part, and that the first part exists
 * before any StartPart call.
 */
using System.Collections.Generic;
using Dalvolia.D3DApp;
using Dalvolia.LDraw;
using Xunit;

namespace Dalvolia.Tests
{
    public class PartMgrTests
    {
        [Fact]
        public void AddsGoToTheNewestPart()
        {
            PartMgr mgr = new PartMgr();
            Triangle first = new Triangle();
            Line edge = new Line();
            Triangle second = new Triangle();

            mgr.Add(first);
            mgr.Add(edge);
            // This opens a second part, so only the triangle added after it belongs there.
            mgr.StartPart();
            mgr.Add(second);

            List<Part> parts;
            mgr.GetParts(out parts);
            Assert.Equal(2, parts.Count);

            List<Triangle> tris;
            List<Line> lines;
            parts[0].GetGeometry(out tris, out lines);
            // Triangle and Line do not override Equals, so these compare the exact objects that
            // were added.
            Assert.Equal(new[] { first }, tris);
            Assert.Equal(new[] { edge }, lines);

            parts[1].GetGeometry(out tris, out lines);
            Assert.Equal(new[] { second }, tris);
            Assert.Empty(lines);
        }
    }
}
