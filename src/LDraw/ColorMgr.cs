/*
 * Parses LDraw !COLOUR definition lines into LDrawColor records and resolves later references by
 * name or code. ParseColor has to run before lookups can succeed. FindColor answers codes 16 and
 * 24 with the current color, the top of a stack that starts holding one default color: yellow with
 * a blue edge. GetColor returns a face color, except that 24 gives the current color's edge color.
 * SaveColor, SetColor and RestoreColor bracket nesting: SaveColor duplicates the top reference,
 * SetColor replaces the top, and RestoreColor pops back. Unknown names are logged and fall back to
 * yellow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using Dalvolia.Util;

namespace Dalvolia.LDraw
{
    /// <summary>
    /// Defaults to name "UNKNOWN", code 0, a yellow face and a literal blue edge. These defaults
    /// also describe the initial current color.
    /// </summary>
    public class LDrawColor
    {
        public string name_;
        public int code_;
        public Color color_;

        /// <summary>
        /// useColor_ chooses between the literal color_ and code_. code_ names another color and is
        /// looked up by GetColor at request time.
        /// </summary>
        public struct Edge
        {
            public Color color_;
            public int code_;
            public bool useColor_;
        }
        public Edge edgeColor_;

        public enum RenderStyle
        {
            NONE = 0,
            CHROME = 1,
            PEARLESCENT = 2,
            RUBBER = 3,
            MATTE_METALLIC = 4,
            METAL = 5,
        }

        public RenderStyle style_;

        public bool hasMaterial_;

        public LDrawColor()
        {
            name_ = "UNKNOWN";
            code_ = 0;
            color_ = Color.FromArgb(255, 255, 0);
            edgeColor_ = new Edge();
            edgeColor_.color_ = Color.FromArgb(0, 0, 255);
            edgeColor_.useColor_ = true;
            style_ = RenderStyle.NONE;
            hasMaterial_ = false;
        }
    }


    /// <summary>
    /// Handles color information.
    /// References paraphrashed from ldraw.org dev site
    /// </summary>
    public class ColorMgr
    {
        //////Color Format
        //////All colors are stored in RGB format (decimal integers)
        //////
        //////	0 !COLOUR <color name> CODE <code_num> VALUE <#hex value?> EDGE <edge value?> <Options>
        //////
        //////where edge value is either a hex code, or a number referring to a code number.
        //////Options may also be none, or
        //////	ALPHA <alpha-value>
        //////	LUMINANCE <lum-value>
        //////	CHROME|PEARLESCENT|RUBBER|MATTE_METALLIC|METAL (mutually exclusive)
        //////	MATERIAL <finish> <parameters>

        List<LDrawColor> colors_;
        Stack<LDrawColor> colorStack_; // color stack for ! COLOUR FIRSTCOL, endcol, NEXTCOL stuff

        /// <summary>
        /// name must be non-empty. A name starting with a digit is parsed as a whole decimal code.
        /// Any other name leaves number at -1, so only case-insensitive name matches can succeed.
        /// The first match in definition order wins.
        /// </summary>
        LDrawColor FindColor(string name)
        {
            int number = -1;
            if (Char.IsDigit(name[0]))
                number = Convert.ToInt32(name);

            // This check comes before the search, so any definition with code 16 or 24 is never
            // returned by this method.
            if ("16" == name || "24" == name)
                return colorStack_.Peek();

            foreach (LDrawColor col in colors_)
            {
                if (col.name_.ToLower() == name.ToLower() || col.code_ == number)
                    return col;
            }
            Log.LogMessage("Error: unknown color {0}", name);
            return null;
        }

        public ColorMgr()
        {
            
            colors_ = new List<LDrawColor>();
            colorStack_ = new Stack<LDrawColor>();

            LDrawColor col = new LDrawColor();
            colorStack_.Push(col);

        }

        /// <summary>
        /// An unknown name gives yellow. For "24", null arises only when the stack top is null, and
        /// that case gives blue. For example, if the top's edge code is 0, the result is the face
        /// color of the color defined with code 0.
        /// </summary>
        public Color GetColor(string name)
        {
            LDrawColor col = FindColor(name);
            if (col == null)
                if ("24" != name)
                    return Color.FromArgb(255, 255, 0); // error color
                else
                    return Color.FromArgb(0, 0, 255); // 24 is replaced with colors
            if ("24" == name)
            {
                if (colorStack_.Peek().edgeColor_.useColor_)
                    return colorStack_.Peek().edgeColor_.color_;
                else
                    return GetColor(colorStack_.Peek().edgeColor_.code_.ToString());
            }
            return col.color_;
        }

        /// <summary>
        /// Builds the value one hex digit at a time: "3F" gives 3*16 + 15 = 63. Any character that
        /// is not a digit is counted as an offset from 'A'.
        /// </summary>
        int FromHEX(string text)
        {
            // should only match 2 digits each
            int result = 0;
            text = text.ToUpper();
            foreach (char c in text)
            {
                result *= 16;
                if ('0' <= c && c <= '9')
                    result += c - '0';
                else
                    result += c - 'A' + 10;
            }
                
            return (result);
        }
        /// <summary>
        /// Accepts "#RRGGBB" or "0xRRGGBB" in either case, so "#FF8000" gives (255, 128, 0). Text
        /// that does not match leaves the groups empty, FromHEX returns 0 for each, and the result
        /// is black.
        /// </summary>
        Color SplitColor(string text)
        {
            // pounded format
            string pounded = @"^(#|0X)([0-9A-F]{2})([0-9A-F]{2})([0-9A-F]{2})$";
            Regex poundRegex = new Regex(pounded);
            Match match = poundRegex.Match(text.ToUpper());

            return Color.FromArgb(FromHEX(match.Groups[2].Value), FromHEX(match.Groups[3].Value), FromHEX(match.Groups[4].Value));
        }

        /// <summary>
        /// Words are read at fixed positions: [1] !COLOUR, [2] name, [3] CODE, [4] code, [5] VALUE,
        /// [6] hex value, [7] EDGE, [8] edge, then optionally [9] ALPHA and [10] value. A keyword
        /// mismatch returns false without adding anything. Fewer than nine words throws
        /// IndexOutOfRangeException.
        /// </summary>
        public bool ParseColor(string[] words)
        {
            LDrawColor color = new LDrawColor();
            if ("!COLOUR" != words[1].ToUpper()) return false;
            if ("CODE" != words[3].ToUpper()) return false;
            if ("VALUE" != words[5].ToUpper()) return false;
            if ("EDGE" != words[7].ToUpper()) return false;

            color.name_ = words[2].ToUpper();
            color.code_ = Convert.ToInt16(words[4]);
            color.color_ = SplitColor(words[6]);
            if ("" == color.name_)
                color.name_ = color.color_.ToString();

            // parse edge color
            bool colorEdge = ('#' == words[8][0]);
            // The edge is literal if it starts with '#' or its second character is X (a 0x
            // prefix). Otherwise it is a decimal code that must fit in a byte.
            colorEdge |= (words[8].Length > 1 && 'X' == words[8].ToUpper()[1]);
            if (colorEdge)
            {
                color.edgeColor_.color_ = SplitColor(words[8]);
                color.edgeColor_.useColor_ = true;
            }
            else
            {
                color.edgeColor_.code_ = Convert.ToByte(words[8]);
                color.edgeColor_.useColor_ = false;
            }
            // Only ALPHA directly after the edge is read, and it must be 0..255. Any other option
            // is ignored.
            if (words.Length > 10 && "ALPHA" == words[9].ToUpper())
            { 
                // have alpha value
                color.color_ = Color.FromArgb(Convert.ToByte(words[10]), color.color_.R, color.color_.G, color.color_.B);
            }

            // Duplicates are kept, and FindColor returns whichever was defined first.
            colors_.Add(color);
                        
            return true;
        }


        /// <summary>
        /// Pushes the same object again. SetColor then swaps that top entry out rather than
        /// changing the shared color. Popping the last entry leaves the stack empty, after which
        /// Peek throws InvalidOperationException.
        /// </summary>
        public void SaveColor()
        {
            LDrawColor col = colorStack_.Peek();
            colorStack_.Push(col);
        }
        public void RestoreColor()
        {
            colorStack_.Pop();
        }
        public void SetColor(string name)
        {
            // An unknown name pushes null, so later lookups of 16 or 24 return null.
            colorStack_.Pop();
            colorStack_.Push(FindColor(name));
        }

    }
}
