/*
 * Declares an assembly-internal contract that maps one input string to a converted string.
 */
namespace SelneRen.Stats.CarrierScrub
{
    interface IFilterString
    {
        string ConvertString(string UnconvertedString);
    }
}
