/*
 * Checks the shared infrastructure under the retail screens. The server helpers post fields with
 * the session token and parse the XML reply, synchronously or with a callback. Small static
 * helpers validate and strip numbers, check dates, convert Base64 and clean the start of XML text.
 * CD keys are stored in the registry, and printing preferences are saved through the Settings
 * form. The collection shares one ServerFixture, whose request log lets tests see the exact query
 * each call sent.
 */
using System.Collections.Specialized;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using SelneRen.Gardadex.CDKey;
using ShellLib;
using Xunit;
using static GARDADEX.Tests.ServerFixture;

namespace GARDADEX.Tests
{
    [Collection("Server")]
    public class FoundationTests
    {
        private ServerFixture fixture;

        public FoundationTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// The ampersand and spaces in "main &amp; co" must be form-encoded, as +, %26 and +, or
        /// the server would split the value into separate fields.
        /// </summary>
        [Fact]
        public void UploadDataPostsFieldsAndTokenAndReadsXml()
        {
            NameValueCollection fields = new NameValueCollection();
            fields.Add("store", "main & co");
            XmlTextReader reader = Globals.uploadDataGetXml(false, false, "get_menu.php", fields);
            int items = 0;
            while (reader.Read())
            {
                // IsStartElement keeps closing tags from being counted, so each of the 9 menu
                // items counts once.
                if (reader.Name == "menu_item" && reader.IsStartElement())
                {
                    items++;
                }
            }
            Assert.Equal(9, items);
            Assert.Contains("get_menu.php?store=main+%26+co", fixture.Server.Received.ToArray());

            string token = Globals.Token;
            // With an empty token the server answers with an error element instead of the menu.
            Globals.Token = "";
            try
            {
                Assert.StartsWith("<error>", Globals.uploadData(false, "get_menu.php", new NameValueCollection()));
            }
            finally
            {
                // The finally block restores the token, because later tests in the collection use
                // the same Globals session.
                Globals.Token = token;
            }
        }

        [Fact]
        public void UploadDataAsyncCallsBackOnTheUiThreadAfterReturning()
        {
            ServerFixture.UseUiThread();
            int uiThread = Thread.CurrentThread.ManagedThreadId;
            int callbackThread = -1;
            string firstItem = null;
            object state = null;
            Globals.uploadDataAsync(false, false, "get_menu.php", new NameValueCollection(), delegate(XmlTextReader reader, object sent)
            {
                callbackThread = Thread.CurrentThread.ManagedThreadId;
                state = sent;
                while (firstItem == null && reader.Read())
                {
                    if (reader.Name == "menu_item")
                    {
                        firstItem = reader.GetAttribute("name");
                    }
                }
            }, true, "sent back");
            // The callback has not run when uploadDataAsync returns, so the reply is delivered
            // later, not during the call.
            Assert.Equal(-1, callbackThread);
            Assert.True(ServerFixture.WaitFor(delegate { return callbackThread != -1; }));
            // The callback runs on the test's UI thread, and the state object passed in is handed
            // back unchanged.
            Assert.Equal(uiThread, callbackThread);
            Assert.Equal("Retail", firstItem);
            Assert.Equal("sent back", state);
        }

        [Fact]
        public void HelperRules()
        {
            // By default only digits count, so a leading zero passes and a decimal point fails.
            Assert.True(Globals.IsNumeric("0123"));
            Assert.False(Globals.IsNumeric("12.5"));
            Assert.False(Globals.IsNumeric(""));
            // With both flags set, one leading minus and one point are allowed. A second point, a
            // trailing minus or a minus alone are refused.
            Assert.True(Globals.IsNumeric("-12.5", true, true));
            Assert.False(Globals.IsNumeric("1.2.3", true, true));
            Assert.False(Globals.IsNumeric("12-", true, true));
            Assert.False(Globals.IsNumeric("-", true, true));
            // Parentheses, the space and the dash are removed, leaving only digits: 5551234.
            Assert.Equal("5551234", Globals.StripNonNumeric("(555) 12-34"));
            Assert.Equal("-12.50", Globals.StripNonNumeric("-$12.50", true, true));
            // Only the first five characters are checked, so what is kept after the second point
            // is not tested.
            Assert.Equal("12.50", Globals.StripNonNumeric("$12.50.1", true, false).Substring(0, 5));
            // 2024 is a leap year, so February 29 is valid, and unpadded month and day are
            // accepted. 2023 has no February 29, and April has no 31st day.
            Assert.True(Globals.IsValidDate("2024", "2", "29"));
            Assert.False(Globals.IsValidDate("2023", "02", "29"));
            Assert.False(Globals.IsValidDate("2023", "04", "31"));
            Assert.Null(Globals.FromBase64(null));
            Assert.Equal("Café", Globals.FromBase64(Globals.ToBase64("Café")));
            // The byte-order mark and the line break before the root element are both removed.
            Assert.Equal("<a/>", Globals.CleanXMLStart("\ufeff\r\n<a/>"));
        }

        [Fact]
        public void CDKeyStoreAddsRenamesAndDeletes()
        {
            // A null name lets the store choose one. The key's value is then read back straight
            // from the registry subkey.
            CDKeyObject added = CDKeys.GenerateKey(null, "ABCDEFGHIJKLMNOP", "HW1");
            try
            {
                Assert.Contains(added, CDKeys.Keys);
                Assert.Equal("ABCDEFGHIJKLMNOP", CDKeys.RegKey.OpenSubKey(added.KeyName).GetValue("cdkey"));
                // Once a name is taken, the next free name is that name followed by " 2".
                Assert.Equal(added.KeyName + " 2", CDKeys.GetAvailableName(added.KeyName));

                Assert.True(added.RenameKey("Front Counter"));
                Assert.False(CDKeys.RegistryKeyContainsSubKey("CD Key"));
                // A new CDKeyObject made from the new name finds the second key value, so the
                // rename kept the data.
                Assert.Equal("HW1", new CDKeyObject("Front Counter").Key2);
            }
            finally
            {
                // Deleting in finally keeps a failing assertion from leaving the test key in the
                // registry.
                Assert.True(CDKeys.DeleteKey(added));
            }
            Assert.DoesNotContain(added, CDKeys.Keys);
            Assert.False(CDKeys.RegistryKeyContainsSubKey(added.KeyName));
        }

        [Fact]
        public void CDKeyDialogShowsTheRefusalAndStoresNothing()
        {
            int stored = CDKeys.Keys.Count;
            using (CDKeyDialog dialog = new CDKeyDialog())
            {
                dialog.Show();
                // The key is typed with dashes, but the request below sends it without them.
                Find<TextBox>(dialog, "CdKeybox").Text = "ABCD-EFGH-IJKL-MNOP";
                System.Collections.Generic.List<string> shown = ServerFixture.CloseMessageBoxes(delegate
                {
                    Find<Button>(dialog, "loginButton").PerformClick();
                });
                Assert.Contains("licensing/xml.cdkey2.php?key=ABCDEFGHIJKLMNOP", fixture.Server.Received.ToArray());
                Assert.Contains(shown, delegate(string text) { return text.Contains("is not valid"); });
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
            }
            // After the refusal, neither the in-memory list nor the registry gains an entry.
            Assert.Equal(stored, CDKeys.Keys.Count);
            Assert.Equal(stored, CDKeys.RegKey.GetSubKeyNames().Length);
        }

        [Fact]
        public void PrintingPreferencesSaveAndReload()
        {
            // Disposing the form after OK makes the second form reload everything from stored
            // settings, not from live controls.
            using (SelneRen.Gardadex.Shell.Settings.Settings settings = new SelneRen.Gardadex.Shell.Settings.Settings())
            {
                settings.Show();
                Find<ComboBox>(settings, "SubSystem").SelectedIndex = 0;
                Find<TextBox>(settings, "LeftBox").Text = "0.25";
                Find<TextBox>(settings, "TopBox").Text = "";
                Find<RadioButton>(settings, "UseDirectMethod").Checked = true;
                Find<ComboBox>(settings, "PortType").SelectedItem = "COM2";
                Find<TextBox>(settings, "PortSignal").Text = "27,112";
                Find<Button>(settings, "OKButton").PerformClick();
            }
            // A left margin of 0.25 is stored as 25, an empty top is stored as 0, and the direct
            // kick method is stored as 2.
            Assert.Equal("25", Globals.GetSetting("left", 0, null));
            Assert.Equal("0", Globals.GetSetting("top", 0, null));
            Assert.Equal("2", Globals.GetSetting("kickMethod", 0, null));

            using (SelneRen.Gardadex.Shell.Settings.Settings settings = new SelneRen.Gardadex.Shell.Settings.Settings())
            {
                settings.Show();
                // The reloaded form converts 25 back to 0.25 and restores the port and signal
                // exactly as typed.
                Assert.Equal("0.25", Find<TextBox>(settings, "LeftBox").Text);
                Assert.True(Find<RadioButton>(settings, "UseDirectMethod").Checked);
                Assert.Equal("COM2", Find<ComboBox>(settings, "PortType").Text);
                Assert.Equal("27,112", Find<TextBox>(settings, "PortSignal").Text);
            }
        }
    }
}
