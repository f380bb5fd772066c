/*
 * Keeps a recent-files list as a context menu backed by numbered settings. The constructor reads
 * every slot, keeps the entries that parse to a file name, sorts them and builds the menu. AddFile
 * changes the list, writes all slots back and rebuilds it. Clicking a menu entry raises
 * MRUItemClicked with its MRUItem.
 */
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using ShellLib;

namespace SelneRen.Gardadex.Stats.CarrierScrub {
    internal class MRUItemTypeConverter : TypeConverter {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MRUItemTypeConverter() {
        }
        #endregion
    }

    /// <summary>
    /// The recently opened files, newest first, as a menu; kept in the settings as one
    /// MRUItem string per value (SettingName0, SettingName1, ...).
    /// </summary>
    public class MRUMenu : ContextMenu {
        public delegate void MRUItemClickedHandler(MRUItem item);

        /// <summary>
        /// Raised when the user picks a file from the menu.
        /// </summary>
        public event MRUItemClickedHandler MRUItemClicked;

        private ArrayList items = new ArrayList();
        private string settingName;
        private int maxItems;

        public MRUMenu(string SettingName, int MaxItems) {
            settingName = SettingName;
            maxItems = MaxItems;
            for (int i = 0; i < maxItems; i++) {
                // Every slot up to maxItems is read, even if unused; an entry is kept only when
                // parsing leaves FileName non-null.
                string setting = Globals.GetSetting(settingName + i.ToString(), 0, "");
                MRUItem item = new MRUItem();
                item.ExplodeMRUItem(setting);
                if (item.FileName != null) {
                    items.Add(item);
                }
            }
            // After loading, the order comes from MRUItem's own comparison, not from the slot
            // numbers.
            items.Sort();
            BuildMenu();
        }

        /// <summary>
        /// Puts the file first (once), drops the oldest past MaxItems and saves the list.
        /// </summary>
        public void AddFile(string FileName, string Title) {
            // Walks backwards so RemoveAt doesn't shift entries not yet checked; every copy of the
            // file goes, so reopening moves it to the top.
            for (int i = items.Count - 1; i >= 0; i--) {
                if (((MRUItem)items[i]).FileName == FileName) {
                    items.RemoveAt(i);
                }
            }
            items.Insert(0, new MRUItem(FileName, Title));
            if (items.Count > maxItems) {
                // With maxItems 4 and five items after the insert, RemoveRange(4, 1) drops the
                // last, oldest one.
                items.RemoveRange(maxItems, items.Count - maxItems);
            }
            for (int i = 0; i < maxItems; i++) {
                // All slots are written, with an empty string past the end, so a slot emptied by
                // trimming is not reloaded later.
                Globals.SetSetting(settingName + i.ToString(), 0, i < items.Count ? ((MRUItem)items[i]).FullString() : "");
            }
            BuildMenu();
        }

        private void BuildMenu() {
            MenuItems.Clear();
            foreach (MRUItem item in items) {
                MenuItem menuItem = new MenuItem(item.Title + "  (" + item.FileName + ")");
                // Copies the loop variable so each handler keeps its own item; older C# compilers
                // shared one foreach variable among all closures.
                MRUItem clicked = item;
                menuItem.Click += delegate(object sender, System.EventArgs e) {
                    if (MRUItemClicked != null) {
                        MRUItemClicked(clicked);
                    }
                };
                MenuItems.Add(menuItem);
            }
            // A disabled placeholder stops the menu from opening empty.
            if (items.Count == 0) {
                MenuItem none = new MenuItem("(No recent files)");
                none.Enabled = false;
                MenuItems.Add(none);
            }
        }
    }
}
