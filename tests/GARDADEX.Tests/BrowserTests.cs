/*
 * Checks the shell's download dialog, its open/save/cancel prompt and the bridge from page script
 * to the host screen, against the shared test server. Download is the common helper: it builds the
 * server URL with the global token, shows the dialog without blocking, and waits until the dialog
 * hides itself. One test compares a saved file with the served text. Another checks each prompt
 * button and a download that fails. A third drives the browser's script object directly and checks
 * the calls that reach a PageCalls instance and the TransactionView event.
 */
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using SelneRen.Gardadex.Shell;
using SelneRen.Gardadex.Shell.Autoupdate;
using ShellLib;
using Xunit;
using static GARDADEX.Tests.ServerFixture;

namespace GARDADEX.Tests
{
    /// <summary>
    /// xUnit gives every class in the "Server" collection the same ServerFixture instance and does
    /// not run them in parallel, so they all share one server.
    /// </summary>
    [Collection("Server")]
    public class BrowserTests
    {
        private ServerFixture fixture;

        public BrowserTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        private static DownloadDialog Download(string file, string path)
        {
            DownloadDialog download = new DownloadDialog(Globals.Server + "browser/download.php?file=" + file + "&token=" + Globals.Token, true, path, file);
            download.Show();
            // The dialog is shown modelessly, so the test would go on before the download ends;
            // WaitFor polls until the dialog is hidden, and a false result fails the test.
            Assert.True(ServerFixture.WaitFor(delegate { return !download.Visible; }));
            return download;
        }

        [Fact]
        public void DownloadDialogSavesTheServedFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "gardadex-browser-test.csv");
            // File.Delete does nothing when the file is absent, so a file left by an earlier run
            // cannot pass the content check below.
            File.Delete(path);
            using (DownloadDialog download = Download("price_list.csv", path))
            {
                Assert.Equal(DialogResult.OK, download.DialogResult);
            }
            Assert.Equal("model,price\nFlip Phone 2,49.99\nSmart Phone X,299.99\n", File.ReadAllText(path));
            File.Delete(path);
        }

        [Fact]
        public void PromptOpenAndCancelAndAFailedDownload()
        {
            using (OpenSaveCancel prompt = new OpenSaveCancel("price_list.csv"))
            {
                prompt.Show();
                Find<Button>(prompt, "Open").PerformClick();
                Assert.Equal(DialogResult.OK, prompt.DialogResult);
                Assert.Null(prompt.FileLocation);
            }
            using (OpenSaveCancel prompt = new OpenSaveCancel("price_list.csv"))
            {
                prompt.Show();
                Find<Button>(prompt, "CancelDownload").PerformClick();
                Assert.Equal(DialogResult.Cancel, prompt.DialogResult);
            }

            string path = Path.Combine(Path.GetTempPath(), "gardadex-browser-missing.csv");
            File.Delete(path);
            DownloadDialog download = null;
            // Any message box raised by the failed download is closed so it cannot block the test;
            // its text is collected into shown.
            System.Collections.Generic.List<string> shown = ServerFixture.CloseMessageBoxes(delegate
            {
                download = Download("missing.csv", path);
            });
            Assert.Equal(DialogResult.Cancel, download.DialogResult);
            Assert.Contains(shown, delegate(string text) { return text.StartsWith("Unable to download missing.csv"); });
            Assert.False(File.Exists(path));
        }

        /// <summary>
        /// Stands in for a screen whose public methods the page calls (as PlanAndAddons does).
        /// </summary>
        public class PageCalls
        {
            public NameValueCollection Added;

            public void AddPlan(string UrlEncodedArguments)
            {
                // ParseQueryString decodes '+' as a space and "%26" as '&', so
                // "plan_name=Talk+%26+Text" yields "Talk & Text".
                Added = System.Web.HttpUtility.ParseQueryString(UrlEncodedArguments);
            }

            public void AddPlan(string name, string carrierId)
            {
                // If this two-string overload were chosen, Added would be null and the lookups
                // that follow would throw, so passing asserts prove the one-string overload ran.
                Added = null;
            }
        }

        [Fact]
        public void PageScriptCallsAPublicMethodOfCallFunctionObject()
        {
            PageCalls calls = new PageCalls();
            using (SelneRen.Gardadex.Shell.WebBrowser browser = new SelneRen.Gardadex.Shell.WebBrowser())
            {
                browser.CallFunctionObject = calls;
                // window.external in the page is the inner browser's ObjectForScripting.
                GardadexBrowserScriptObject external = (GardadexBrowserScriptObject)((System.Windows.Forms.WebBrowser)browser.Controls[0]).ObjectForScripting;

                external.CallFunction("AddPlan", "plan_id=7&carrier_id=1&plan_name=Talk+%26+Text");
                Assert.Equal("7", calls.Added["plan_id"]);
                Assert.Equal("Talk & Text", calls.Added["plan_name"]);

                // A name the object lacks is logged, not thrown into the page.
                external.CallFunction("NoSuchMethod", "plan_id=8");
                // The value is still "7", so the failed call left the earlier result unchanged.
                Assert.Equal("7", calls.Added["plan_id"]);

                // A transaction the page asks for is passed on to the screen showing the page.
                string asked = null;
                browser.TransactionView += delegate(string TransactionID, bool focus, bool overwrite) { asked = TransactionID; };
                external.TransactionView("1002", true, false);
                Assert.Equal("1002", asked);
            }
        }
    }
}
