using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml;
using SelneRen.Gardadex.Stats;
using Xunit;

namespace GARDADEX.Tests
{
    [Collection("Server")]
    public partial class PlansTests
    {
        private ServerFixture fixture;

        public PlansTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static StringDictionary Carriers()
        {
            StringDictionary carriers = new StringDictionary();
            carriers.Add("1", "Verizon");
            carriers.Add("2", "T-Mobile");
            return carriers;
        }

        private XmlElement Product(string name)
        {
            lock (fixture.Server.Data)
            {
                return (XmlElement)fixture.Server.Data.SelectSingleNode("/seed/products/product[@name='" + name + "']");
            }
        }

        [Fact]
        public void ProductTypeIsAddedThenEditedThroughTheEditor()
        {
            using (OpenInventoryEditor editor = new OpenInventoryEditor(Carriers(), ProductInformation.ProductType.accessory))
            {
                editor.Show();
                Find<TextBox>(editor, "ProductNameTextBox").Text = "Screen Guard";
                Find<TextBox>(editor, "txtSubType").Text = "Protection";
                Find<TextBox>(editor, "StandardPriceTextBox").Text = "12.99";
                Find<TextBox>(editor, "MinimumPriceTextBox").Text = "9.99";
                Find<TextBox>(editor, "UPCPriceTextBox").Text = "0987654321";
                Find<TextBox>(editor, "CommissionPercentTextBox").Text = "10";
                Find<CheckBox>(editor, "OfNetCheckBox").Checked = true;
                Find<Button>(editor, "AddButton").PerformClick();
                Assert.Equal(DialogResult.OK, editor.DialogResult);
            }
            XmlElement added = Product("Screen Guard");
            Assert.Equal("accessory", added.GetAttribute("type"));
            Assert.Equal("12.99", added.GetAttribute("price"));
            Assert.Equal("0.00", added.GetAttribute("cost"));
            Assert.Equal("Protection", added.GetAttribute("sub_type"));

            ProductInformation productInfo = new ProductInformation();
            productInfo.ProductId = added.GetAttribute("id");
            int products = fixture.Server.Data.SelectNodes("/seed/products/product").Count;
            using (OpenInventoryEditor editor = new OpenInventoryEditor(Carriers(), productInfo))
            {
                editor.Show();
                Assert.True(Find<RadioButton>(editor, "isAccessoryRadio").Checked);
                Assert.Equal("Screen Guard", Find<TextBox>(editor, "ProductNameTextBox").Text);
                Assert.Equal("0987654321", Find<TextBox>(editor, "UPCPriceTextBox").Text);
                Assert.Equal("Protection", Find<TextBox>(editor, "txtSubType").Text);
                Assert.True(Find<CheckBox>(editor, "OfNetCheckBox").Checked);
                Assert.Equal("Save", Find<Button>(editor, "AddButton").Text);

                Find<RadioButton>(editor, "isPhoneRadio").Checked = true;
                Find<ComboBox>(editor, "CarrierComboBox").SelectedItem = "T-Mobile";
                Find<TextBox>(editor, "StandardPriceTextBox").Text = "14.99";
                Find<Button>(editor, "AddButton").PerformClick();
                Assert.Equal(DialogResult.OK, editor.DialogResult);
            }
            Assert.Equal(products, fixture.Server.Data.SelectNodes("/seed/products/product").Count);
            Assert.Equal("phone", added.GetAttribute("type"));
            Assert.Equal("2", added.GetAttribute("carrier_id"));
            Assert.Equal("14.99", added.GetAttribute("price"));
        }

        [Fact]
        public void EditorRefusesBadPricesAndAPhoneWithoutCarrier()
        {
            using (OpenInventoryEditor editor = new OpenInventoryEditor(Carriers(), ProductInformation.ProductType.phone))
            {
                editor.Show();
                Find<TextBox>(editor, "ProductNameTextBox").Text = "Refused Phone";
                Find<TextBox>(editor, "StandardPriceTextBox").Text = "10.00";
                Find<TextBox>(editor, "MinimumPriceTextBox").Text = "20.00";
                int received = fixture.Server.Received.Count;
                List<string> shown = ServerFixture.CloseMessageBoxes(delegate { Find<Button>(editor, "AddButton").PerformClick(); });
                Assert.Contains("Minimum Price must be less than or equal to standard price", shown);

                Find<TextBox>(editor, "MinimumPriceTextBox").Text = "ten";
                shown = ServerFixture.CloseMessageBoxes(delegate { Find<Button>(editor, "AddButton").PerformClick(); });
                Assert.Contains("Invalid value for Minimum Price", shown);

                Find<TextBox>(editor, "MinimumPriceTextBox").Text = "5.00";
                shown = ServerFixture.CloseMessageBoxes(delegate { Find<Button>(editor, "AddButton").PerformClick(); });
                Assert.Contains("Carrier is required", shown);

                Assert.Equal(received, fixture.Server.Received.Count);
                Assert.True(editor.Visible);
                Assert.True(Find<Button>(editor, "AddButton").Enabled);
            }
            Assert.Null(Product("Refused Phone"));
        }
    }
}
