/*
 * Holds a mutable pair of integer X and Y coordinates; the parameterless constructor sets both to
 * zero.
 */
namespace SelneRen.Gardadex.ESignatures
{
    public class SimplePoint
    {
        public int X;
        public int Y;

        public SimplePoint()
        {
            this.X = 0;
            this.Y = 0;
        }

        public SimplePoint(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}
