/*
 * Tests the inventory editor, the plan tree, quick search and dealer invitations against the
 * fixture server. Each test works the real form or control, then reads the server's seed document
 * to check what was stored. Product looks up a product node under a lock on that document. Node
 * walks the tree by node text, Loaded reports when a tree load has finished, and Type feeds quick
 * search a key release.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using GARDADEX.Common;
using SelneRen.Gardadex.GeneralPurposeClasses;
using SelneRen.Gardadex.Stats.MasterSubDealer;
using SelneRen.Gardadex.Stats.PlansAndAddons;
using SelneRen.Gardadex.Stats;
using ShellLib;
using Xunit;
using static GARDADEX.Tests.ServerFixture;

namespace GARDADEX.Tests
{
    [Collection("Server")]
    public class PlansTests
    {
        private ServerFixture fixture;

        public PlansTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Maps carrier ids to names for the editor. Id 2 is T-Mobile, which is why choosing
        /// T-Mobile is stored as carrier_id 2.
        /// </summary>
        private static StringDictionary Carriers()
        {
            StringDictionary carriers = new StringDictionary();
            carriers.Add("1", "Verizon");
            carriers.Add("2", "T-Mobile");
            return carriers;
        }

        private XmlElement Product(string name)
        {
            // Locks the shared seed document, so the lookup does not overlap other code that
            // changes the document while holding the same lock.
            lock (fixture.Server.Data)
            {
                return (XmlElement)fixture.Server.Data.SelectSingleNode("/seed/products/product[@name='" + name + "']");
            }
        }

        [Fact]
        public void ProductTypeIsAddedThenEditedThroughTheEditor()
        {
            // The editor is opened for a new accessory. No cost is entered, and the server stores
            // 0.00 for it.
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

            // Only ProductId is set, so the editor must load everything else from the server. It
            // then labels its button Save instead of Add.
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
            // The product count is unchanged, so saving updated the existing node. The earlier
            // element reference shows the new values because the node was changed in place.
            Assert.Equal(products, fixture.Server.Data.SelectNodes("/seed/products/product").Count);
            Assert.Equal("phone", added.GetAttribute("type"));
            Assert.Equal("2", added.GetAttribute("carrier_id"));
            Assert.Equal("14.99", added.GetAttribute("price"));
        }

        [Fact]
        public void EditorRefusesBadPricesAndAPhoneWithoutCarrier()
        {
            // Each refusal is checked in turn: a minimum above the standard price, then a minimum
            // that is not a number, then a phone with no carrier.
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

                // No request reached the server, and the editor stays open and usable after every
                // refusal.
                Assert.Equal(received, fixture.Server.Received.Count);
                Assert.True(editor.Visible);
                Assert.True(Find<Button>(editor, "AddButton").Enabled);
            }
            Assert.Null(Product("Refused Phone"));
        }

        /// <summary>
        /// Follows the path one text per level. If several siblings share a text, the last one
        /// wins. If any level has no match, the result is null.
        /// </summary>
        private static TreeNode Node(TreeNodeCollection nodes, params string[] path)
        {
            TreeNode found = null;
            foreach (string text in path)
            {
                found = null;
                foreach (TreeNode node in nodes)
                {
                    if (node.Text == text)
                    {
                        found = node;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                nodes = found.Nodes;
            }
            return found;
        }

        private static bool Loaded(PlanAndAddons plans)
        {
            // A load counts as finished only when the tree is enabled again and the progress bar
            // is hidden.
            return Find<TreeView>(plans, "planTree").Enabled && !Find<ProgressBar>(plans, "plansProgressBar").Visible;
        }

        private static void Type(QuickSearchBox box, string text, Keys key)
        {
            box.Focus();
            box.Text = text;
            // OnKeyUp is protected, so it is called by reflection to make the box react as if the
            // key had been released after typing the text.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new KeyEventArgs(key) });
        }

        [Fact]
        public void PlanTreeLoadsFromTheServerAndQuickSearchSelects()
        {
            using (GardadexFormHost host = new GardadexFormHost())
            {
                PlanAndAddons plans = new PlanAndAddons(Globals.Token);
                plans.Dock = DockStyle.Fill;
                host.Controls.Add(plans);
                host.Show();
                TreeView tree = Find<TreeView>(plans, "planTree");
                // The tree loads asynchronously, so the test waits for the load to finish and for
                // nodes to appear.
                Assert.True(ServerFixture.WaitFor(delegate { return Loaded(plans) && tree.Nodes.Count > 0; }));
                Assert.Equal("November 2026", Find<ComboBox>(plans, "monthDateSpan").Items[1].ToString());

                Assert.Equal(2, tree.Nodes.Count);
                // The expected images are 0 for a carrier, 2 for a plan and 1 for a category such
                // as Promotions or the Unlimited group.
                Assert.Equal(0, Node(tree.Nodes, "Verizon").ImageIndex);
                Assert.Equal(2, Node(tree.Nodes, "Verizon", "Individual", "Unlimited Talk 39.99").ImageIndex);
                Assert.Equal(1, Node(tree.Nodes, "Verizon", "Individual", "Unlimited", "Seniors 55+").ImageIndex);
                Assert.Equal(1, Node(tree.Nodes, "T-Mobile", "Promotions").ImageIndex);
                Assert.Equal(1, Node(tree.Nodes, "Verizon", "Promotions").ImageIndex);
                Assert.NotNull(Node(tree.Nodes, "T-Mobile", "Prepaid", "Prepaid 30 30.00"));

                QuickSearchBox search = Find<QuickSearchBox>(plans, "searchTextBox");
                ListBox matches = Find<ListBox>(plans, "searchItemListBox");
                // Any letter key triggers the search. "talk verizon" matches with the words in a
                // different order from the plan's text.
                Type(search, "talk verizon", Keys.K);
                Assert.Equal(new object[] { "Verizon Unlimited Talk 39.99" }, new System.Collections.ArrayList(matches.Items).ToArray());
                // Return selects the match's node in the tree.
                Type(search, "talk verizon", Keys.Return);
                Assert.Same(Node(tree.Nodes, "Verizon", "Individual", "Unlimited Talk 39.99"), tree.SelectedNode);

                // The page renames a plan: quick search then finds it by its new name only.
                plans.UpdatePlanName("plan_id=1&carrier_id=1&plan_name=Talk+Plus+44.99");
                // The old name no longer matches anything, so the match list is hidden.
                Type(search, "unlimited talk", Keys.K);
                Assert.False(matches.Visible);
                Type(search, "talk plus", Keys.K);
                Assert.Equal(new object[] { "Verizon Talk Plus 44.99" }, new System.Collections.ArrayList(matches.Items).ToArray());

                // Index 1 reloads the tree with the other list: add-on groups such as Insurance
                // and Hotspot appear, and the plan group Individual is gone.
                Find<ComboBox>(plans, "typeCombo").SelectedIndex = 1;
                Assert.True(ServerFixture.WaitFor(delegate { return Loaded(plans) && Node(tree.Nodes, "Verizon", "Insurance") != null; }));
                Assert.Equal(2, Node(tree.Nodes, "Verizon", "Insurance").ImageIndex);
                Assert.NotNull(Node(tree.Nodes, "Verizon", "Hotspot"));
                Assert.NotNull(Node(tree.Nodes, "T-Mobile", "International"));
                Assert.Null(Node(tree.Nodes, "Verizon", "Individual"));
                host.Close();
            }
        }

        [Fact]
        public void InvitationIsAcceptedAndTheRelationshipCancelled()
        {
            SubdealerRelationship relationship = new SubdealerRelationship();
            relationship.GardadexServerBridgeInviteID = 1;
            relationship.MasterdealerServerID = 7;
            relationship.MasterdealerServerName = "Metro Wireless Group";
            // Only "TRUE" and "pending" become permissions; the status "maybe" converts to is left
            // out of the permission list.
            relationship.HasCarrierReport = SubdealerRelationship.ConvertToFeatureStatus("TRUE");
            relationship.HasPlanSyncing = SubdealerRelationship.ConvertToFeatureStatus("pending");
            relationship.HasPriceSyncing = SubdealerRelationship.ConvertToFeatureStatus("maybe");
            Invitation invitation = new Invitation(relationship);
            Assert.Equal("Metro Wireless Group", invitation.DealerName);
            Assert.Equal(new string[] { "CarrierReport", "PlanSyncing" },
                invitation.Permissions.ConvertAll(delegate(PermissionType permission) { return permission.CodeName; }).ToArray());

            // Accepting marks invitation 1 as accepted and creates a relationship for master
            // dealer 7 with carrier 1 and subdealer server 1.
            invitation.AcceptInvitation("1");
            XmlElement section = (XmlElement)fixture.Server.Data.SelectSingleNode("/seed/plans_and_inventory");
            Assert.Equal("accepted", ((XmlElement)section.SelectSingleNode("invitation[@id='1']")).GetAttribute("status"));
            Assert.NotNull(section.SelectSingleNode("relationship[@master_dealer_server_id='7' and @carrier_id='1' and @subdealer_server_id='1']"));

            // CancelRelationship uses these two ids to pick which relationship to remove. Only the
            // carrier 1 relationship goes, and the carrier 2 relationship stays.
            relationship.SubdealerCarrierID = 1;
            relationship.SubdealerServerID = 1;
            relationship.CancelRelationship();
            Assert.Null(section.SelectSingleNode("relationship[@master_dealer_server_id='7' and @carrier_id='1']"));
            Assert.NotNull(section.SelectSingleNode("relationship[@carrier_id='2']"));
        }
    }
}
