/*
 * Turns a CSS colour into numeric channels by letting the browser resolve it, and sums pixel sizes
 * from a CSS property dictionary. GetColor adds a temporary element, reads its computed colour and
 * removes the element again; the border and padding helpers parse named entries through Px.
 */
using System;
using jQueryApi;

namespace Nsb.Classes
{
    public sealed class RgbColor
    {
        public int red, green, blue;
        public double alpha;
    }

    public class Css
    {
        private static readonly RegularExpression NumbersRx = new RegularExpression("[\\d.]+", "g");

        /// <summary>The colour c as the browser renders it.</summary>
        public static RgbColor GetColor(string c)
        {
            jQueryObject el = jQuery.FromHtml("<i/>").CSS("color", c).AppendTo("body");
            // A computed "rgba(10, 20, 30, 0.5)" yields four numbers and an alpha of 0.5, while
            // "rgb(10, 20, 30)" yields three numbers and alpha falls back to 1.
            string[] n = el.GetCSS("color").Match(NumbersRx);
            el.Remove();
            return new RgbColor
            {
                red = Number.ParseInt(n[0]),
                green = Number.ParseInt(n[1]),
                blue = Number.ParseInt(n[2]),
                alpha = n.Length > 3 ? Number.ParseFloat(n[3]) : 1
            };
        }
        /// <summary>Whether the colour c is partly transparent.</summary>
        public static bool IsPartialColor(string c)
        {
            return GetColor(c).alpha < 1;
        }
        public static int BorderWidth(Dictionary css)
        {
            return Px(css, "border-width");
        }
        public static int PaddingHorz(Dictionary css)
        {
            return Px(css, "padding-left") + Px(css, "padding-right");
        }
        public static int PaddingVert(Dictionary css)
        {
            return Px(css, "padding-top") + Px(css, "padding-bottom");
        }
        private static int Px(Dictionary css, string name)
        {
            // A missing entry counts as 0, and parseInt stops at the unit, so "4px" gives 4.
            return Number.ParseInt((css[name] ?? 0).ToString());
        }
    }
}
