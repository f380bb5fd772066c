// Stand-in for FlexCell.PageSetup (FlexCell.dll): the margins, in inches, that Grid.Print and
// Grid.PrintPreview use.
namespace FlexCell
{
    public class PageSetup
    {
        public float LeftMargin = 1F;
        public float RightMargin = 1F;
        public float TopMargin = 1F;
        public float BottomMargin = 1F;
    }
}
