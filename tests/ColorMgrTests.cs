/*
 * Tests ColorMgr against LDraw !COLOUR lines. They check lookup by code or by name in any letter
 * case, the ALPHA field, the current colour and its edge under SaveColor and RestoreColor through
 * codes 16 and 24, and the colour and message returned for an unknown name. Colours are compared
 * through ToArgb, so alpha counts in every check.
 */
using System;
using System.Drawing;
using System.IO;
using Dalvolia.LDraw;
using Xunit;

namespace Dalvolia.Tests
{
    /// <summary>
    /// The only test class that captures the console, so that no other test writes into it.
    /// </summary>
    public class ColorMgrTests
    {
        /// <summary>
        /// Color.FromArgb with three components gives alpha 255, so these expect fully opaque
        /// colours.
        /// </summary>
        static readonly int red_ = Color.FromArgb(0xC9, 0x1A, 0x09).ToArgb();
        static readonly int redEdge_ = Color.FromArgb(0x33, 0x33, 0x33).ToArgb();
        static readonly int black_ = Color.FromArgb(0x05, 0x13, 0x1D).ToArgb();

        /// <summary>
        /// Split(' ') splits on single spaces only, so the test lines must keep exactly one space
        /// between fields.
        /// </summary>
        static ColorMgr Load(params string[] lines)
        {
            ColorMgr mgr = new ColorMgr();
            foreach (string line in lines)
                Assert.True(mgr.ParseColor(line.Split(' ')));
            return mgr;
        }

        [Fact]
        public void ParsedColorsAreFoundByCodeAndByNameInAnyCase()
        {
            ColorMgr mgr = Load("0 !COLOUR Black CODE 0 VALUE #05131D EDGE #595959",
                                "0 !COLOUR Red CODE 4 VALUE #C91A09 EDGE #333333");
            Assert.Equal(red_, mgr.GetColor("4").ToArgb());
            Assert.Equal(red_, mgr.GetColor("rEd").ToArgb());
            Assert.Equal(black_, mgr.GetColor("BLACK").ToArgb());
            Assert.Equal(black_, mgr.GetColor("0").ToArgb());
        }

        [Fact]
        public void LinesThatAreNotColourDefinitionsGiveFalse()
        {
            ColorMgr mgr = new ColorMgr();
            Assert.False(mgr.ParseColor("0 // LDraw colours from the config file".Split(' ')));
            // The same line as a valid definition but with NUMBER in place of CODE must be
            // rejected.
            Assert.False(mgr.ParseColor("0 !COLOUR Red NUMBER 4 VALUE #C91A09 EDGE #333333".Split(' ')));
        }

        [Fact]
        public void AlphaSetsTheColoursAlpha()
        {
            ColorMgr mgr = Load("0 !COLOUR Trans_Clear CODE 47 VALUE #FCFCFC EDGE #C3C3C3 ALPHA 128");
            // ALPHA 128 gives alpha 128, while a definition without ALPHA stays at 255.
            Assert.Equal(Color.FromArgb(128, 0xFC, 0xFC, 0xFC).ToArgb(), mgr.GetColor("47").ToArgb());
            Assert.Equal(255, Load("0 !COLOUR Red CODE 4 VALUE #C91A09 EDGE #333333").GetColor("4").A);
        }

        [Fact]
        public void CurrentColourAndItsEdgeFollowTheStack()
        {
            // Black is defined first so that Blue's EDGE 0 can refer to it. Red's edge is written
            // as 0x333333, and the test expects it to read the same as #333333.
            ColorMgr mgr = Load("0 !COLOUR Black CODE 0 VALUE #05131D EDGE #595959",
                                "0 !COLOUR Blue CODE 1 VALUE #0055BF EDGE 0",
                                "0 !COLOUR Red CODE 4 VALUE #C91A09 EDGE 0x333333");

            mgr.SetColor("red");
            Assert.Equal(red_, mgr.GetColor("16").ToArgb());
            Assert.Equal(redEdge_, mgr.GetColor("24").ToArgb());

            // SaveColor keeps red so that RestoreColor can bring it back after blue is set.
            mgr.SaveColor();
            mgr.SetColor("1");
            Assert.Equal(Color.FromArgb(0x00, 0x55, 0xBF).ToArgb(), mgr.GetColor("16").ToArgb());
            // Blue's edge is given as code 0, so it is black's colour
            Assert.Equal(black_, mgr.GetColor("24").ToArgb());

            mgr.RestoreColor();
            Assert.Equal(red_, mgr.GetColor("16").ToArgb());
        }

        [Fact]
        public void UnknownNameGivesErrorColourAndIsLogged()
        {
            ColorMgr mgr = Load("0 !COLOUR Red CODE 4 VALUE #C91A09 EDGE #333333");
            // Console.Out is restored in finally, so a failed assertion cannot leave other tests
            // writing into the StringWriter.
            TextWriter console = Console.Out;
            StringWriter captured = new StringWriter();
            Console.SetOut(captured);
            try
            {
                // An unknown name gives opaque yellow, (255, 255, 0).
                Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), mgr.GetColor("Mauve").ToArgb());
            }
            finally
            {
                Console.SetOut(console);
            }
            // The whole captured output must be this single line, with nothing else written.
            Assert.Equal("Error: unknown color Mauve" + Environment.NewLine, captured.ToString());
        }
    }
}
