/*
 * Drives the retail checkout screens end to end against the fixture's fake server and checks what
 * that server stored and received. Step<T> waits until the single Checkout control is showing a
 * panel of the wanted type. The Click helpers press a named button and collect the text of every
 * message box closed along the way, so tests can assert on messages. The tests cover a cash sale
 * with change, a mix of check and card with gateway refusals and a void, and a return refunded
 * over the earlier sale's tenders.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using SelneRen.Gardadex.Retail;
using ShellLib;
using Xunit;

namespace GARDADEX.Tests
{
	/// <summary>
	/// Tests in the "Server" collection share one ServerFixture, and xUnit does not run them in
	/// parallel, so each test can read the server's data and request log directly.
	/// </summary>
	[Collection("Server")]
	public class CheckoutTests
	{
		private ServerFixture fixture;

		/// <summary>
		/// Both gateway settings are pointed at the fixture server, so card authorizations, refunds
		/// and voids in these tests are answered by the local test server.
		/// </summary>
		public CheckoutTests(ServerFixture fixture)
		{
			this.fixture = fixture;
			Globals.SetSetting("authorize_net_server", 0, fixture.Server.BaseUrl + "authorize.net/gateway/transact.dll");
			Globals.SetSetting("authorize_net_cnp_server", 0, fixture.Server.BaseUrl + "authorize.net/gateway/transact.dll");
		}

		/// <summary>
		/// Checkout's step, once it is a T.
		/// </summary>
		private static T Step<T>(Retail retail) where T : Control
		{
			// The Checkout child may not exist yet right after a scan or click, so the helper
			// waits for exactly one control of that name before casting it.
			Assert.True(ServerFixture.WaitFor(delegate { return retail.Controls.Find("Checkout", false).Length == 1; }));
			Checkout checkout = (Checkout)retail.Controls.Find("Checkout", false)[0];
			// If the wait times out, the failure message names both the expected panel type and
			// the one actually shown.
			Assert.True(ServerFixture.WaitFor(delegate { return checkout.GetCurrentPanel() is T; }), "Expected " + typeof(T).Name + ", shown: " + checkout.GetCurrentPanel().GetType().Name);
			return (T)(Control)checkout.GetCurrentPanel();
		}

		private static void Type(Control step, string box, string text)
		{
			ServerFixture.Find<TextBox>(step, box).Text = text;
		}

		private static List<string> Click(Control step, string button)
		{
			// Returns the text of each message box closed while the click ran, in the order
			// CloseMessageBoxes collected them.
			return ServerFixture.CloseMessageBoxes(delegate { RetailTests.Click(step, button); });
		}

		/// <summary>
		/// Clicks, then waits for done, closing the message boxes the replies bring.
		/// </summary>
		private static List<string> Click(Control step, string button, Func<bool> done)
		{
			// The wait runs inside the box-closing scope, so boxes raised by a reply that arrives
			// after the click are still caught and closed, and cannot block the wait.
			return ServerFixture.CloseMessageBoxes(delegate
			{
				RetailTests.Click(step, button);
				Assert.True(ServerFixture.WaitFor(done));
			});
		}

		private XmlElement LastSale()
		{
			// Picks the last sale node in document order, which is the newest sale the server
			// appended.
			XmlNodeList sales = fixture.Server.Data.SelectNodes("/seed/sales/sale");
			return (XmlElement)sales[sales.Count - 1];
		}

		/// <summary>
		/// One Car Charger at 19.99 with 0.0825 tax comes to 19.99 × 1.0825 = 21.639…, which is
		/// 21.64. Tendering 25.00 leaves 3.36 in change, stored as a negative cash payment.
		/// </summary>
		[Fact]
		public void CashSaleWithChangeIsUploadedStoredAndReceipted()
		{
			Retail retail = RetailTests.OpenRetail();
			RetailTests.SellProduct(retail, "036000291452");
			Click(Step<PaymentOptions>(retail), "cash");
			PaymentCash cash = Step<PaymentCash>(retail);
			Type(cash, "Amount", "25.00");
			Click(cash, "Next");
			List<string> shown = Click(Step<PaymentConfirmation>(retail), "Next");

			ReceiptPrinter receipt = Step<ReceiptPrinter>(retail);
			Assert.True(retail.SaleCompleted);
			XmlElement sale = LastSale();
			Assert.Equal("Car Charger", ((XmlElement)sale.SelectSingleNode("item")).GetAttribute("name"));
			Assert.Equal("19.99", ((XmlElement)sale.SelectSingleNode("item")).GetAttribute("price"));
			Assert.Equal("0.0825", sale.GetAttribute("tax_rate"));
			Assert.Equal("1", sale.GetAttribute("employee_id"));
			// The change is a second cash payment of -3.36, not a reduction of the 25.00 tender.
			Assert.Equal(new string[] { "cash 25.00", "cash -3.36" }, Payments(sale));
			string text = ServerFixture.Find<TextBox>(receipt, "receiptText").Text;
			Assert.Contains("Sale #" + sale.GetAttribute("id"), text);
			Assert.Contains("21.64", text);
			Assert.Contains("-3.36", text);
			// No printer here: the standard printing says so.
			Assert.Contains(shown, delegate(string message) { return message.StartsWith("Unable to print the receipt"); });
			// The receipt form is closed before the reprint, so the reprint is shown to work from
			// the stored sale alone.
			retail.ParentForm.Close();

			// The browser's reprint command fetches the stored sale and prints it.
			shown = ServerFixture.CloseMessageBoxes(delegate { new ReceiptPrinter(Convert.ToInt32(sale.GetAttribute("id")), Globals.Server, Globals.Token, null); });
			// Confirms the reprint loaded the sale from the server by its id.
			Assert.Contains("retail/get_sale.php?sale_id=" + sale.GetAttribute("id"), fixture.Server.Received.ToArray());
			Assert.Contains(shown, delegate(string message) { return message.StartsWith("Unable to print the receipt"); });
		}

		private static string[] Payments(XmlElement sale)
		{
			List<string> payments = new List<string>();
			foreach (XmlElement payment in sale.SelectNodes("payment"))
			{
				payments.Add(payment.GetAttribute("type") + " " + payment.GetAttribute("amount"));
			}
			return payments.ToArray();
		}

		[Fact]
		public void CheckOverTheBalanceIsRefusedCardsAreAuthorizedAndADeletedCardIsVoided()
		{
			Retail retail = RetailTests.OpenRetail();
			RetailTests.SellProduct(retail, "036000291452");
			Click(Step<PaymentOptions>(retail), "check");
			PaymentCheck check = Step<PaymentCheck>(retail);
			// 30.00 is more than the 21.64 balance, so the check is refused. 10.00 is accepted and
			// leaves 11.64.
			Type(check, "Amount", "30.00");
			Type(check, "CheckNumber", "101");
			Assert.Contains("Payment amount is invalid", Click(check, "Next"));
			Type(check, "Amount", "10.00");
			Click(check, "Next");

			Click(Step<PaymentOptions>(retail), "charge");
			PaymentCredit card = Step<PaymentCredit>(retail);
			// The card panel starts with the remaining 11.64 already filled in.
			Assert.Equal("11.64", ServerFixture.Find<TextBox>(card, "Amount").Text);
			Type(card, "CardNumber", "4111111111111112");
			Type(card, "ExpirationMM", "12");
			Type(card, "ExpirationYYYY", "2030");
			// The Next button is re-enabled once the gateway reply has been handled, so this marks
			// the end of a card attempt.
			Func<bool> answered = delegate { return ServerFixture.Find<Button>(card, "Next").Enabled; };
			// 4111111111111112 differs from the accepted number only in its last digit.
			Assert.Contains("The credit card number is invalid.", Click(card, "Next", answered));
			Type(card, "CardNumber", "4111111111111111");
			Type(card, "ExpirationYYYY", "2020");
			Assert.Contains("The credit card has expired.", Click(card, "Next", answered));
			Type(card, "ExpirationYYYY", "2030");
			// An unreachable gateway is reported as a refusal and leaves it free for the next try.
			string gateway = retail.AuthDotNet.AuthorizeDotNetServerURL;
			// The real gateway URL is kept and restored afterwards, so the next attempt goes to
			// the fixture server again.
			retail.AuthDotNet.AuthorizeDotNetServerURL = UnreachableUrl();
			// Exactly one message is shown for the failed connection, and IsProcessing is cleared
			// so the retry is not blocked.
			Assert.Single(Click(card, "Next", answered));
			Assert.False(retail.AuthDotNet.IsProcessing);
			retail.AuthDotNet.AuthorizeDotNetServerURL = gateway;
			Click(card, "Next");

			PaymentConfirmation confirmation = Step<PaymentConfirmation>(retail);
			XmlElement authorized = (XmlElement)fixture.Server.Data.SelectSingleNode("/seed/checkout/gateway_transaction[last()]");
			// The last gateway record on the server is this card: last four 1111, amount 11.64,
			// status captured.
			Assert.Equal(new string[] { "card", "1111", "11.64", "captured" }, new string[] { authorized.GetAttribute("type"),
				authorized.GetAttribute("card_last4"), authorized.GetAttribute("amount"), authorized.GetAttribute("status") });

			// The card is the second payment; its Delete voids it at the gateway.
			Click(confirmation, "1");
			// The XmlElement is live, so the poll sees the server change the status to voided.
			Assert.True(ServerFixture.WaitFor(delegate { return authorized.GetAttribute("status") == "voided"; }));
			// The wait also requires IsProcessing to clear, so the next gateway call does not
			// start while the void is still marked busy.
			Assert.True(ServerFixture.WaitFor(delegate { return fixture.Server.Received.Contains("retail/void_result_update.php?ref_transaction_id=" + authorized.GetAttribute("id") + "&void_succeeded=true") && !retail.AuthDotNet.IsProcessing; }));
			// The voided payment's row, the control named "1", is gone from the confirmation.
			Assert.Empty(confirmation.Controls.Find("1", true));
			Click(confirmation, "Next");
			// With the card voided, the balance goes back to 11.64.
			Assert.Contains("11.64", ServerFixture.Find<Label>(Step<PaymentOptions>(retail), "BalanceLabel").Text);

			// A void that cannot reach the gateway reports its failure instead of ending the program.
			retail.AuthDotNet.AuthorizeDotNetServerURL = UnreachableUrl();
			AuthorizeDotNetVoidTransactionDetails failed = null;
			// Calls the void directly with a callback; result stays null until the callback runs,
			// so the wait below ends only after a reply, either success or failure.
			retail.AuthDotNet.BeginVoidTransactionWithRefundFallback("1111", authorized.GetAttribute("id"), 11.64m, delegate(AuthorizeDotNetVoidTransactionDetails result) { failed = result; });
			Assert.True(ServerFixture.WaitFor(delegate { return failed != null && !retail.AuthDotNet.IsProcessing; }));
			Assert.False(failed.Success);
			retail.ParentForm.Close();
		}

		/// <summary>
		/// A loopback address on which nothing listens.
		/// </summary>
		private static string UnreachableUrl()
		{
			// Port 0 makes the OS choose a free loopback port. Stopping the listener leaves that
			// port with nothing listening, so connections to it are refused.
			System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return "http://127.0.0.1:" + port + "/gateway/transact.dll";
		}

		[Fact]
		public void ReturnIsRefundedAcrossTheEarlierSalesTenders()
		{
			Retail retail = RetailTests.OpenRetail();
			RetailTests.Scan(retail, "1000");
			Returns returns = RetailTests.Step<Returns>(retail);
			ListBox items = ServerFixture.Find<ListBox>(returns, "listBox1");
			// Scanning "1000" opens the return for seeded sale 1000. Its two items load
			// asynchronously.
			Assert.True(ServerFixture.WaitFor(delegate { return items.Items.Count == 2; }));
			// Selecting index 1 returns the second item, which is checked at the end as
			// item_number 2.
			items.SetSelected(1, true);
			RetailTests.Click(returns, "Next");
			RetailTests.Click(RetailTests.Step<ReturnsDamaged>(retail), "Next");
			RetailTests.Click(RetailTests.Step<AddAnother>(retail), "no");

			// A return needs its customer: the one on file is looked up and kept.
			RetailTests.Click(RetailTests.Step<CustomerLookupYesNo>(retail), "yes");
			CustomerLookup lookup = RetailTests.Step<CustomerLookup>(retail);
			Type(lookup, "search", "lopez");
			RetailTests.Click(lookup, "SearchButton");
			ListBox found = ServerFixture.Find<ListBox>(lookup, "results");
			Assert.True(ServerFixture.WaitFor(delegate { return found.Items.Count == 1; }));
			RetailTests.Click(lookup, "Next");
			RetailTests.Click(RetailTests.Step<RetailCustomerInfo>(retail), "saveButton");
			Assert.Equal("Dana Lopez", retail.shoppingCart1.SubTitle);

			// 21.64 goes back: the 10.00 cash, then 11.64 on the cards, one gateway refund after the other.
			PaymentReturnOptions options = Step<PaymentReturnOptions>(retail);
			Button cashBack = ServerFixture.Find<Button>(options, "CashBack");
			Assert.True(ServerFixture.WaitFor(delegate { return cashBack.Enabled; }));
			Click(options, "CashBack");
			ReturnPaymentAmount amount = Step<ReturnPaymentAmount>(retail);
			// Cash back is offered up to the 10.00 paid in cash on the earlier sale.
			Assert.Equal("10.00", ServerFixture.Find<TextBox>(amount, "Amount").Text);
			Click(amount, "Next");
			options = Step<PaymentReturnOptions>(retail);
			// After 10.00 is refunded in cash, no cash remains to refund, so CashBack is disabled.
			Assert.False(ServerFixture.Find<Button>(options, "CashBack").Enabled);
			Click(options, "ChargeBack");
			amount = Step<ReturnPaymentAmount>(retail);
			// 21.64 − 10.00 = 11.64 remains, to go back on the card charges.
			Assert.Equal("11.64", ServerFixture.Find<TextBox>(amount, "Amount").Text);
			Click(amount, "Next");
			// The gateway clears IsProcessing a moment after a refund's handler has returned; here
			// it is still busy when the first refund starts, which waits for it.
			System.Reflection.FieldInfo busy = typeof(AuthorizeDotNet).GetField("isProcessing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			// GetField returns null if the private field is renamed, and SetValue would then
			// throw, so this test depends on that field name.
			busy.SetValue(retail.AuthDotNet, true);
			new System.Threading.Thread(delegate() { System.Threading.Thread.Sleep(300); busy.SetValue(retail.AuthDotNet, false); }).Start();
			Click(Step<PaymentConfirmation>(retail), "Next", delegate { return retail.SaleCompleted; });
			// The first CREDIT request refunds 5.00 against transaction 5001, before anything goes
			// to 5002.
			Assert.Contains("authorize.net/gateway/transact.dll?x_cpversion=1.0&x_login=mainst-cp&x_tran_key=cp-key-1&x_type=CREDIT&x_market_type=2&x_device_type=5&x_card_num=1111&x_ref_trans_id=5001&x_amount=5.00",
				fixture.Server.Received.ToArray());
			// 5.00 on 5001 plus 6.64 on 5002 makes up the 11.64 that was charged.
			Assert.Equal("5.00", ((XmlElement)fixture.Server.Data.SelectSingleNode("/seed/checkout/gateway_transaction[@id='5001']")).GetAttribute("refunded"));
			Assert.Equal("6.64", ((XmlElement)fixture.Server.Data.SelectSingleNode("/seed/checkout/gateway_transaction[@id='5002']")).GetAttribute("refunded"));
			XmlElement sale = LastSale();
			// Every refund is stored as a negative payment, in the order it was made: cash first,
			// then the two charges.
			Assert.Equal(new string[] { "cash -10.00", "charge -5.00", "charge -6.64" }, Payments(sale));
			Assert.Equal("5002", ((XmlElement)sale.SelectSingleNode("payment[3]")).GetAttribute("ref_transaction_id"));
			Assert.Equal("3", ((XmlElement)sale.SelectSingleNode("payment[3]")).GetAttribute("refund_of"));
			// The returned item is flagged on the original sale, not only on the new one.
			Assert.Equal("true", ((XmlElement)fixture.Server.Data.SelectSingleNode("/seed/sales/sale[@id='1000']/item[@item_number='2']")).GetAttribute("returned"));
			retail.ParentForm.Close();
		}
	}
}
