/*
 * Groups a font name, size and character set, filled by the constructor into public, writable
 * fields.
 */
namespace ShellLib
{
    public class FontInfo
    {
        public string sFontName;
        public int    nFontSize;
        public int    nCharSet;

        public FontInfo (string font, int size, int charSet)
        {
            sFontName = font;
            nFontSize = size;
            nCharSet = charSet;
        }
    }
}
