/*
 * Collects geometry into an ordered list of parts, with each Add going to the most recently
 * started part. The constructor starts one part so Add always has a target. GetParts hands out the
 * live list rather than a copy.
 */
using System.Collections.Generic;

namespace Dalvolia.LDraw
{
    using D3DApp;

    /// <summary>
    /// Manages parts
    /// </summary>
    public class PartMgr
    {
        private List<Part> parts_;

        public PartMgr()
        {
            parts_ = new List<Part>();
            StartPart(); // start with a part
        }
        public void Add(Triangle tri)
        {
            parts_[parts_.Count - 1].Add(tri);
        }
        public void Add(Line line)
        {
            parts_[parts_.Count - 1].Add(line);
        }

        public void StartPart()
        {
            Part part = new Part();
            parts_.Add(part);
        }

        public void GetParts(out List<Part> parts)
        {
            parts = parts_;
        }

    }
}
