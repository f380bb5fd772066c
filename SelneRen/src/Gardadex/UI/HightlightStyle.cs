/*
 * Defines two highlight states with explicit values, Active zero and Selected one.
 */
namespace SelneRen.Gardadex.UI
{
    public enum HightlightStyle
    {
        Active = 0,
        Selected = 1
    }
}
