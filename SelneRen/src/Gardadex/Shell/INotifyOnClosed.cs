/*
 * A single-method interface; implementers receive Closed() when notified.
 */
namespace SelneRen.IGardadex_Interface
{
    public interface INotifyOnClosed
    {
        void Closed();
    }
}
