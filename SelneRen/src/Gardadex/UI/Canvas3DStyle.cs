/*
 * Lists five named canvas styles with fixed integer values zero through four.
 */
namespace SelneRen.Gardadex.UI
{
    public enum Canvas3DStyle
    {
        Single = 0,
        Raised = 1,
        Upped = 2,
        Title = 3,
        Flat = 4
    }
}
