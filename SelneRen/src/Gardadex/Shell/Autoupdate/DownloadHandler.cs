/*
 * Declares callback signatures for delivering downloaded bytes and reporting read-versus-total
 * progress.
 */
namespace SelneRen.Gardadex.Shell.Autoupdate
{
    public delegate void DownloadCompleteHandler(byte[] dataDownloaded);
    public delegate void DownloadProgressHandler(int bytesRead, int totalBytes);
}
