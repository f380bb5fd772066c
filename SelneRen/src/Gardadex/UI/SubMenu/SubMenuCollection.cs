using System.Collections;

namespace SelneRen.Gardadex.UI.SubMenu
{
    /// <summary>
    /// The links of a StickyNote, in the order they are drawn.
    /// </summary>
    public class SubMenuCollection : CollectionBase
    {
        public SubMenuItem this[int index]
        {
            get { return (SubMenuItem)List[index]; }
        }

        public int Add(SubMenuItem item)
        {
            return List.Add(item);
        }
    }
}
