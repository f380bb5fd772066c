using System.Reflection;
using System.Windows.Forms;
using SelneRen.Gardadex.GeneralPurposeClasses;
using SelneRen.Gardadex.Stats.PlansAndAddons;
using ShellLib;
using Xunit;

namespace GARDADEX.Tests
{
    // Compiled once PlanAndAddons is (it hosts Shell.WebBrowser from [Browser]).
    public partial class PlansTests
    {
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
            return Find<TreeView>(plans, "planTree").Enabled && !Find<ProgressBar>(plans, "plansProgressBar").Visible;
        }

        private static void Type(QuickSearchBox box, string text, Keys key)
        {
            box.Focus();
            box.Text = text;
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
                Assert.True(ServerFixture.WaitFor(delegate { return Loaded(plans) && tree.Nodes.Count > 0; }));
                Assert.Equal("November 2026", Find<ComboBox>(plans, "monthDateSpan").Items[1].ToString());

                Assert.Equal(2, tree.Nodes.Count);
                Assert.Equal(0, Node(tree.Nodes, "Verizon").ImageIndex);
                Assert.Equal(2, Node(tree.Nodes, "Verizon", "Individual", "Unlimited Talk 39.99").ImageIndex);
                Assert.Equal(1, Node(tree.Nodes, "Verizon", "Individual", "Unlimited", "Seniors 55+").ImageIndex);
                Assert.Equal(1, Node(tree.Nodes, "T-Mobile", "Promotions").ImageIndex);
                Assert.Equal(1, Node(tree.Nodes, "Verizon", "Promotions").ImageIndex);
                Assert.NotNull(Node(tree.Nodes, "T-Mobile", "Prepaid", "Prepaid 30 30.00"));

                QuickSearchBox search = Find<QuickSearchBox>(plans, "searchTextBox");
                ListBox matches = Find<ListBox>(plans, "searchItemListBox");
                Type(search, "talk verizon", Keys.K);
                Assert.Equal(new object[] { "Verizon Unlimited Talk 39.99" }, new System.Collections.ArrayList(matches.Items).ToArray());
                Type(search, "talk verizon", Keys.Return);
                Assert.Same(Node(tree.Nodes, "Verizon", "Individual", "Unlimited Talk 39.99"), tree.SelectedNode);

                // The page renames a plan: quick search then finds it by its new name only.
                plans.UpdatePlanName("plan_id=1&carrier_id=1&plan_name=Talk+Plus+44.99");
                Type(search, "unlimited talk", Keys.K);
                Assert.False(matches.Visible);
                Type(search, "talk plus", Keys.K);
                Assert.Equal(new object[] { "Verizon Talk Plus 44.99" }, new System.Collections.ArrayList(matches.Items).ToArray());

                Find<ComboBox>(plans, "typeCombo").SelectedIndex = 1;
                Assert.True(ServerFixture.WaitFor(delegate { return Loaded(plans) && Node(tree.Nodes, "Verizon", "Insurance") != null; }));
                Assert.Equal(2, Node(tree.Nodes, "Verizon", "Insurance").ImageIndex);
                Assert.NotNull(Node(tree.Nodes, "Verizon", "Hotspot"));
                Assert.NotNull(Node(tree.Nodes, "T-Mobile", "International"));
                Assert.Null(Node(tree.Nodes, "Verizon", "Individual"));
                host.Close();
            }
        }
    }
}
