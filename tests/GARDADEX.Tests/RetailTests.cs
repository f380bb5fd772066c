/*
 * Drives the Retail tab through its UI against the fixture's test server and checks what ends up
 * in the shopping cart, in the saved customer data and in parsed card swipes. Each UI test opens a
 * new tab with OpenRetail and walks the step panels: Step waits for the expected panel type, the
 * test fills named boxes and clicks named buttons, and it closes the host form at the end. Some
 * tests use reflection on private members to feed input without hardware or to set state directly.
 * The class is in the "Server" collection, so xUnit does not run it in parallel with other classes
 * in that collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SelneRen;
using SelneRen.Gardadex.GeneralPurposeClasses;
using SelneRen.Gardadex.Retail;
using ShellLib;
using Xunit;
using static GARDADEX.Tests.ServerFixture;

namespace GARDADEX.Tests
{
	[Collection("Server")]
	public class RetailTests
	{
		private ServerFixture fixture;

		public RetailTests(ServerFixture fixture)
		{
			this.fixture = fixture;
			// Both payment gateway settings point at the fixture's server, so card calls made
			// during these tests go there. xUnit builds a new instance for each test, so every
			// test starts with them set.
			Globals.SetSetting("authorize_net_server", 0, fixture.Server.BaseUrl + "authorize.net/gateway/transact.dll");
			Globals.SetSetting("authorize_net_cnp_server", 0, fixture.Server.BaseUrl + "authorize.net/gateway/transact.dll");
		}

		#region Driving the Retail tab
		/// <summary>
		/// The Retail tab as the left menu creates it, in a shown GardadexFormHost, once its
		/// settings have arrived.
		/// </summary>
		internal static Retail OpenRetail()
		{
			ServerFixture.UseUiThread();
			Retail retail = new Retail(Globals.Token);
			GardadexFormHost host = new GardadexFormHost();
			host.Controls.Add(retail);
			// Tests end by closing retail.ParentForm, so it must point at the host.
			retail.ParentForm = host;
			retail.Dock = DockStyle.Fill;
			host.Size = new Size(1000, 720);
			host.Show();
			// The wait ends only once the tax rate and the gateway object have been loaded. If the
			// tax differs from 0.0825, the wait runs until it gives up and the assert fails.
			Assert.True(ServerFixture.WaitFor(delegate { return retail.Tax == 0.0825m && retail.AuthDotNet != null; }));
			return retail;
		}

		/// <summary>
		/// The step the tab shows, once it is a T.
		/// </summary>
		internal static T Step<T>(Retail retail) where T : Control
		{
			// The step container is looked up among the tab's direct children only. If no child
			// has that name, indexing [0] throws.
			SimplePanel view = (SimplePanel)retail.Controls.Find("SimplePanel", false)[0];
			// The failure message names both the expected and the shown panel type, which shows
			// where the flow went another way.
			Assert.True(ServerFixture.WaitFor(delegate { return view.GetCurrentPanel() is T; }), "Expected " + typeof(T).Name + ", shown: " + view.GetCurrentPanel().GetType().Name);
			return (T)view.GetCurrentPanel();
		}

		internal static void Click(Control parent, string name)
		{
			// Find comes from ServerFixture through the static using.
			Find<Button>(parent, name).PerformClick();
		}

		internal static void Scan(Retail retail, string barcode)
		{
			// Waiting for the scan step first lets Scan follow a click whose panel change has not
			// happened yet.
			RetailScanBarcode scan = Step<RetailScanBarcode>(retail);
			Find<TextBox>(scan, "barcode").Text = barcode;
			Click(scan, "Next");
		}

		/// <summary>
		/// Scans a product, takes its price and adds no other item: checkout opens.
		/// </summary>
		internal static void SellProduct(Retail retail, string barcode)
		{
			Scan(retail, barcode);
			// Next on the price step keeps the price it shows, and "no" on the following step ends
			// item entry.
			Click(Step<ItemPrice>(retail), "Next");
			Click(Step<AddAnother>(retail), "no");
		}
		#endregion

		[Fact]
		public void ScannedProductGoesIntoTheCartWithItsPriceAndTax()
		{
			Retail retail = OpenRetail();
			Scan(retail, "036000291452");
			ItemPrice price = Step<ItemPrice>(retail);
			// The price box already holds the scanned product's price before anything is typed.
			Assert.Equal("19.99", Find<TextBox>(price, "price").Text);
			Find<TextBox>(price, "quantity").Text = "2";
			Find<TextBox>(price, "price").Text = "10.00";
			// A price of 10.00 is below the allowed floor, so Next shows a message and the flow
			// stays on the price step. CloseMessageBoxes dismisses the boxes raised by the click
			// and returns their texts.
			List<string> shown = ServerFixture.CloseMessageBoxes(delegate { Click(price, "Next"); });
			Assert.Contains(shown, delegate(string text) { return text.Contains("may not be below"); });
			Find<TextBox>(price, "price").Text = "18.00";
			Click(price, "Next");
			Step<AddAnother>(retail);

			ListBox lines = retail.shoppingCart1.listBox1;
			// Quantity 2 gives two cart lines of 18.00 each, and NotSame shows they are separate
			// objects, not one item listed twice.
			Assert.Equal(2, lines.Items.Count);
			Assert.Equal(18.00m, ((SaleItem)lines.Items[1]).price);
			Assert.NotSame(lines.Items[0], lines.Items[1]);
			// 36.00 taxed at 8.25% is 2.97.
			Assert.EndsWith("2.97", Find<Label>(retail.shoppingCart1, "taxLabel").Text);
			// The total is the two lines plus their tax: 36.00 + 2.97 = 38.97.
			Assert.EndsWith("38.97", Find<Label>(retail.shoppingCart1, "totalLabel").Text);
			retail.ParentForm.Close();
		}

		[Fact]
		public void PhoneGoesThroughItsStepsIntoTheCartAndItsNewCustomerIsSaved()
		{
			Retail retail = OpenRetail();
			// This barcode leads through the phone steps: serial, SIM, plan, add-ons, number, two
			// carrier fields, then the price.
			Scan(retail, "012345678905");
			Find<TextBox>(Step<Esn>(retail), "esn").Text = "A1000000000001";
			Click(Step<Esn>(retail), "Next");
			Find<TextBox>(Step<Sim>(retail), "sim").Text = "8901000000000000001";
			Click(Step<Sim>(retail), "Next");

			PlanSelection plans = Step<PlanSelection>(retail);
			// The plan step fills its combo boxes after the server replies, so the test waits
			// until the Next button belongs to the step and a combo holding plan 1 exists.
			Assert.True(ServerFixture.WaitFor(delegate { return plans.Controls.Find("Next", false)[0].Parent == plans && FindPlan(plans, 1) != null; }));
			ComboBox combo = FindPlan(plans, 1);
			combo.SelectedItem = combo.Items[0];
			Click(plans, "Next");

			AddOns addOns = Step<AddOns>(retail);
			ListBox addonList = Find<ListBox>(addOns, "AddonListBox");
			// The add-on list stays disabled until it is loaded. The second entry is then
			// selected, and the phone later records it as "1".
			Assert.True(ServerFixture.WaitFor(delegate { return addonList.Enabled; }));
			Assert.Equal(new string[] { "Hotspot", "Insurance" }, new string[] { addonList.Items[0].ToString(), addonList.Items[1].ToString() });
			addonList.SetSelected(1, true);
			Click(addOns, "Next");

			WirelessNumber number = Step<WirelessNumber>(retail);
			Find<TextBox>(number, "areaCode").Text = "555";
			Find<TextBox>(number, "prefix").Text = "201";
			Find<TextBox>(number, "lineNumber").Text = "7777";
			Click(number, "Next");

			CarrierSpecificFields pin = Step<CarrierSpecificFields>(retail);
			// The first carrier field is required, so Next with an empty answer shows a message
			// and stays put. After an answer, a second carrier field step asks for a choice, and
			// it is a different panel instance.
			Assert.Contains(ServerFixture.CloseMessageBoxes(delegate { Click(pin, "Next"); }), delegate(string text) { return text.Contains("Account PIN is required"); });
			Find<TextBox>(pin, "answerText").Text = "4321";
			Click(pin, "Next");
			CarrierSpecificFields port = Step<CarrierSpecificFields>(retail);
			Assert.NotSame(pin, port);
			Find<ComboBox>(port, "answerChoice").SelectedItem = "Port in";
			Click(port, "Next");
			Click(Step<ItemPrice>(retail), "Next");
			Step<AddAnother>(retail);

			PhoneSaleItem phone = (PhoneSaleItem)retail.shoppingCart1.listBox1.Items[0];
			Assert.Equal("A1000000000001", phone.esn);
			Assert.Equal("8901000000000000001", phone.sim);
			Assert.Equal(1, phone.planId);
			Assert.Equal(new object[] { "1" }, phone.Addons.ToArray());
			// The three number boxes are joined with dashes in PhoneNumber. The two carrier
			// answers are kept in DynamicFields in step order. The default price is taken as
			// shown.
			Assert.Equal("555-201-7777", phone.PhoneNumber);
			Assert.Equal("4321", ((DynamicField)phone.DynamicFields[0]).Value);
			Assert.Equal("Port in", ((DynamicField)phone.DynamicFields[1]).Value);
			Assert.Equal(49.99m, phone.price);

			// A phone needs a customer before checkout.
			Click(Step<AddAnother>(retail), "no");
			// Declining the customer lookup leads to the new-customer form.
			Click(Step<CustomerLookupYesNo>(retail), "no");
			RetailCustomerInfo form = Step<RetailCustomerInfo>(retail);
			// Each pair is a box name and its text, and the loop below types each text into the
			// box of that name.
			string[,] fields = { { "firstName", "Erin" }, { "lastName", "Walsh" }, { "homePhone1", "555" }, { "homePhone2", "201" },
				{ "homePhone3", "4455" }, { "streetAddress", "9 Elm St" }, { "city", "Springfield" }, { "state", "IL" }, { "zip", "62704" },
				{ "ssn1", "123" }, { "ssn2", "45" }, { "ssn3", "6789" }, { "dob_mm", "07" }, { "dob_dd", "04" }, { "dob_yyyy", "1990" } };
			for (int i = 0; i < fields.GetLength(0); i++)
			{
				Find<TextBox>(form, fields[i, 0]).Text = fields[i, 1];
			}
			Click(form, "saveButton");

			// Saving the customer moves on to checkout. The wait ends once exactly one Checkout
			// control is a direct child of the tab, and the cart subtitle shows first and last
			// name.
			Assert.True(ServerFixture.WaitFor(delegate { return retail.Controls.Find("Checkout", false).Length == 1; }));
			Assert.Equal("Erin Walsh", retail.shoppingCart1.SubTitle);
			// The server stores the customer as attributes. The SSN boxes are joined with dashes,
			// the birth date is written year-month-day from its three boxes, and the account type
			// is Personal even though none was typed.
			XmlElement saved = (XmlElement)fixture.Server.Data.SelectSingleNode("/seed/customers/customer[@last_name='Walsh']");
			Assert.Equal("123-45-6789", saved.GetAttribute("ssn"));
			Assert.Equal("1990-07-04", saved.GetAttribute("date_of_birth"));
			Assert.Equal("Personal", saved.GetAttribute("account_type"));
			retail.ParentForm.Close();
		}

		/// <summary>
		/// Returns the first direct child combo whose first item is a Plan with this id, or null
		/// when none matches. If a combo's first item is not a Plan, the cast throws.
		/// </summary>
		private static ComboBox FindPlan(Control plans, int planId)
		{
			foreach (Control control in plans.Controls)
			{
				if (control is ComboBox && ((ComboBox)control).Items.Count > 0 && ((Plan)((ComboBox)control).Items[0]).Id == planId)
				{
					return (ComboBox)control;
				}
			}
			return null;
		}

		[Fact]
		public void EarlierSaleItemIsReturnedAsANegativeLine()
		{
			Retail retail = OpenRetail();
			// A sale number typed at the scan step opens the returns step instead of a product
			// step.
			Scan(retail, "1000");
			Returns returns = Step<Returns>(retail);
			ListBox items = Find<ListBox>(returns, "listBox1");
			// Item 1 of sale 1000 (the checkout tests return item 2).
			Assert.True(ServerFixture.WaitFor(delegate { return items.Items.Count > 0; }));
			Assert.Equal(1, ((ReturnSaleItem)items.Items[0]).ReturnedItemNumber);
			items.SetSelected(0, true);
			Click(returns, "Next");
			// Back on the next step keeps the choice, once the list has arrived again.
			Click(Step<ReturnsDamaged>(retail), "back");
			returns = Step<Returns>(retail);
			items = Find<ListBox>(returns, "listBox1");
			// Back rebuilds the returns panel, so the list is looked up again and the test waits
			// until the earlier selection has been restored.
			Assert.True(ServerFixture.WaitFor(delegate { return items.SelectedIndices.Count == 1; }));
			Assert.Equal(0, items.SelectedIndex);
			Click(returns, "Next");
			// Next on the damaged step records the item as not damaged.
			Click(Step<ReturnsDamaged>(retail), "Next");
			Step<AddAnother>(retail);

			ReturnSaleItem line = (ReturnSaleItem)Assert.Single(retail.shoppingCart1.listBox1.Items);
			// The line carries the negated sale price and keeps the sale number and item number of
			// the returned item.
			Assert.Equal(-19.99m, line.price);
			Assert.Equal(1000, line.TransactionId);
			Assert.Equal(1, line.ReturnedItemNumber);
			Assert.False(line.Damaged);
			// The return's tax (19.99 at 8.25%) comes back too.
			Assert.Contains("21.64", Find<Label>(retail.shoppingCart1, "totalLabel").Text);
			retail.ParentForm.Close();
		}

		[Fact]
		public void SwipesParseAsLicenseOrCardAndTheLicenseFillsTheCustomer()
		{
			// IsAAMVA and IsCreditCard are private, so they are fetched by reflection. Each takes
			// the raw swipe bytes and returns its parsed object through an out parameter, which
			// Invoke writes back into args[1].
			MethodInfo isAamva = typeof(MagstripeReader).GetMethod("IsAAMVA", BindingFlags.Instance | BindingFlags.NonPublic);
			MethodInfo isCard = typeof(MagstripeReader).GetMethod("IsCreditCard", BindingFlags.Instance | BindingFlags.NonPublic);
			MagstripeReader reader = new MagstripeReader();

			object[] args = { Encoding.ASCII.GetBytes("%TXAUSTIN^DOE$JOHN^1234 MAIN ST$APT 4^?;63601512345678=270919800115?%0178701-1234 C               M510180BRNBLU?"), null };
			Assert.True((bool)isAamva.Invoke(reader, args));
			AAMVAData license = (AAMVAData)args[1];
			Assert.Equal(new string[] { "TX", "AUSTIN", "DOE", "JOHN", "12345678", "78701-1234", "M" },
				new string[] { license.State, license.City, license.LastName, license.FirstName, license.DLNumber, license.PostalCode, license.Sex });
			// The two address lines come from the '$'-separated address field of the first track.
			Assert.Equal(new string[] { "1234 MAIN ST", "APT 4" }, license.AddressLines);
			Assert.Equal(new DateTime(1980, 1, 15), license.BirthDate);
			Assert.Equal(2027, license.DLExpirationYear);

			byte[] visa = Encoding.ASCII.GetBytes("%B4111111111111111^DOE/JOHN^2709101000000000?;4111111111111111=27091010000000000000?");
			// args is rebuilt before each call because Invoke overwrites the out slot.
			args = new object[] { visa, null };
			// A card swipe is not a license, but it does parse as a card. Track1RawData is the
			// first track without its leading '%' and trailing '?'.
			Assert.False((bool)isAamva.Invoke(reader, args));
			args = new object[] { visa, null };
			Assert.True((bool)isCard.Invoke(reader, args));
			CreditCardData card = (CreditCardData)args[1];
			Assert.Equal(CreditCardData.CreditCardTypes.Visa, card.CreditCardType);
			Assert.Equal(2027, card.ExpirationYear);
			Assert.Equal(9, card.ExpirationMonth);
			Assert.Equal("B4111111111111111^DOE/JOHN^2709101000000000", card.Track1RawData);
			// An enRoute card (15 digits, 2014 or 2149) is a card, not an unknown swipe.
			args = new object[] { Encoding.ASCII.GetBytes("%B201400000000009^DOE/JOHN^2709?;201400000000009=2709?"), null };
			Assert.True((bool)isCard.Invoke(reader, args));
			Assert.Equal(CreditCardData.CreditCardTypes.Enroute, ((CreditCardData)args[1]).CreditCardType);
			// A number failing the checksum is no card.
			args = new object[] { Encoding.ASCII.GetBytes("%B4111111111111112^DOE/JOHN^2709?;4111111111111112=2709?"), null };
			// Changing only the last digit breaks the number's checksum, so the parse fails.
			Assert.False((bool)isCard.Invoke(reader, args));

			// With no reader the license step offers typing; a license swipe fills the customer.
			ServerFixture.UseUiThread();
			using (Form host = new Form())
			{
				CustomerDLScan scan = new CustomerDLScan(true);
				bool next = false;
				scan.NextClicked += delegate { next = true; };
				host.Controls.Add(scan);
				host.Show();
				// With no reader hardware present, the status label says so.
				Assert.Contains("No card reader", Find<Label>(scan, "status").Text);
				MagstripeReader scanReader = Find<MagstripeReader>(scan, "reader");
				// The private CardSwiped delegate is read by reflection and invoked with the
				// license parsed above, as a swipe would raise it, so the step fills the customer
				// and raises NextClicked.
				Delegate swiped = (Delegate)typeof(MagstripeReader).GetField("CardSwiped", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scanReader);
				swiped.DynamicInvoke(license);
				Assert.True(ServerFixture.WaitFor(delegate { return next; }));
				Assert.False(scan.Cancel);
				// The ZIP keeps only the first five characters of the postal code. The birth date
				// is split into parts with a two-digit month. The license state fills both State
				// and StateOfID.
				Assert.Equal(new string[] { "JOHN", "DOE", "1234 MAIN ST", "APT 4", "AUSTIN", "TX", "78701", "1980", "01", "15", "12345678", "TX" },
					new string[] { scan.customerInfo.FirstName, scan.customerInfo.LastName, scan.customerInfo.StreetAddress, scan.customerInfo.StreetAddress2,
						scan.customerInfo.City, scan.customerInfo.State, scan.customerInfo.ZipCode, scan.customerInfo.DOB_YYYY, scan.customerInfo.DOB_MM,
						scan.customerInfo.DOB_DD, scan.customerInfo.IdentificationNumber, scan.customerInfo.StateOfID });
			}
		}

		[Fact]
		public void CustomerRulesAndEditsOfEveryBox()
		{
			// RequiredInfoCompleted returns false with the first failing field in missing, or true
			// with None. Each block below breaks one rule and then restores it.
			CustomerInfo.CustomerInfoFieldNames missing;
			CustomerInfo customer = new CustomerInfo();
			customer.AccountType = "Personal";
			customer.FirstName = "Dana";
			customer.LastName = "Lopez";
			customer.HomePhone = "555-201-3344";
			customer.StreetAddress = "12 Oak St";
			customer.City = "Springfield";
			customer.State = "IL";
			customer.ZipCode = "62701";
			Assert.True(customer.RequiredInfoCompleted(out missing));
			Assert.Equal(CustomerInfo.CustomerInfoFieldNames.None, missing);

			// A home phone one digit short fails.
			customer.HomePhone = "555-201-334";
			Assert.False(customer.RequiredInfoCompleted(out missing));
			Assert.Equal(CustomerInfo.CustomerInfoFieldNames.HomePhone, missing);
			customer.HomePhone = "555-201-3344";
			// The year is computed from the current year, so it stays out of range whenever the
			// test runs.
			customer.DOB_YYYY = (DateTime.Now.Year - 176).ToString();
			Assert.False(customer.RequiredInfoCompleted(out missing));
			Assert.Equal(CustomerInfo.CustomerInfoFieldNames.DOB_YYYY, missing);
			// February 29 in a non-leap year fails on the day box, not on the year.
			customer.DOB_YYYY = "2023";
			customer.DOB_MM = "02";
			customer.DOB_DD = "29";
			Assert.False(customer.RequiredInfoCompleted(out missing));
			Assert.Equal(CustomerInfo.CustomerInfoFieldNames.DOB_DD, missing);
			customer.DOB_DD = "28";
			// A Business account also requires Employer, and an empty account type fails.
			customer.AccountType = "Business";
			Assert.False(customer.RequiredInfoCompleted(out missing));
			Assert.Equal(CustomerInfo.CustomerInfoFieldNames.Employer, missing);
			customer.Employer = "Acme";
			Assert.True(customer.RequiredInfoCompleted(out missing));
			customer.AccountType = "";
			Assert.False(customer.RequiredInfoCompleted(out missing));
			Assert.Equal(CustomerInfo.CustomerInfoFieldNames.AccountType, missing);

			// An edit of the last SSN box or of the ID's state alone is saved.
			RetailCustomerInfo form = new RetailCustomerInfo(customer, false, false);
			// Save returns a customer built from the boxes. This first call saves the unedited
			// form, so the later calls show that a change in a single box reaches the result.
			form.Save();
			Find<TextBox>(form, "ssn3").Text = "9876";
			Assert.EndsWith("-9876", form.Save().SocialSecurityNumber);
			Find<TextBox>(form, "StateOfId").Text = "WI";
			Assert.Equal("WI", form.Save().StateOfID);
		}

		[Fact]
		public void AddressIsSplitIntoNumberDirectionNameAndType()
		{
			Retail retail = OpenRetail();
			CustomerInfo customer = new CustomerInfo();
			customer.StreetAddress = "12 NE Main Ave.";
			// customerInfo is private and set by reflection. AutocompleteVariables yields new
			// values when read again after StreetAddress changes.
			typeof(Retail).GetField("customerInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(retail, customer);
			Hashtable variables = retail.AutocompleteVariables;
			// For "12 NE Main Ave." the number is 12 and the direction NE. The type becomes AV in
			// the plain keys and AVE in the alternate keys, the trailing period is dropped, and
			// the name stays Main.
			Assert.Equal("12", variables["customer_street_number"]);
			Assert.Equal("NE", variables["customer_street_direction"]);
			Assert.Equal("AV", variables["customer_street_type"]);
			Assert.Equal("Main", variables["customer_street_name_without_type"]);
			Assert.Equal("AVE", variables["customer_street_type_cingular"]);
			Assert.Equal("Main", variables["customer_street_name_without_type_cingular"]);
			customer.StreetAddress = "400 North Lake Boulevard";
			variables = retail.AutocompleteVariables;
			// The spelled-out North becomes N and Boulevard becomes BL.
			Assert.Equal("N", variables["customer_street_direction"]);
			Assert.Equal("BL", variables["customer_street_type"]);
			Assert.Equal("Lake", variables["customer_street_name_without_type"]);
			// A spelled-out compound direction, and a name with no street type kept whole.
			customer.StreetAddress = "9 Southwest Broadway";
			variables = retail.AutocompleteVariables;
			Assert.Equal("SW", variables["customer_street_direction"]);
			Assert.Equal("Broadway", variables["customer_street_name_without_type"]);
			Assert.Equal("Broadway", variables["customer_street_name_without_type_cingular"]);
			retail.ParentForm.Close();
		}
	}
}
