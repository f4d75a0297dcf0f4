// Stand-in for Android: Android.Text (HTML to the text a reader sees) and Android.Graphics (colours
// and drawables).
using System;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public interface ISpanned
    {
    }

    public static class Html
    {
        private class Spanned : ISpanned
        {
            private readonly string text;

            public Spanned(string text)
            {
                this.text = text;
            }

            public override string ToString() => text;
        }

        /// <summary>
        /// White space folds to one space, &lt;br&gt; breaks the line, other tags go and entities
        /// are decoded.
        /// </summary>
        public static ISpanned FromHtml(string source)
        {
            var text = Regex.Replace(source, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            // Every tag but br vanishes here, whereas Android's FromHtml also breaks lines at
            // paragraphs and keeps styles and links as spans.
            text = Regex.Replace(text, "<[^>]*>", "");
            return new Spanned(WebUtility.HtmlDecode(text));
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        /// <summary>
        /// #RRGGBB or #AARRGGBB.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var argb = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber);
            // Colour names such as red, which Android accepts, fail here.
            if (colorString.Length == 7)
            {
                argb |= 0xFF000000;
            }
            else if (colorString.Length != 9)
            {
                throw new ArgumentException("Unknown color");
            }
            return new Color((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, (byte)(argb >> 24));
        }

        public override string ToString() => $"#{R:X2}{G:X2}{B:X2}";
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        internal Drawable(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }
}
