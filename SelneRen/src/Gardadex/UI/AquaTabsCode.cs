/*
 * Hosts a WPF TabControl named tabs, whose pages hold WPF controls or Windows Forms controls
 * wrapped in a WindowsFormsHost. A GardadexControl also gets a non-top-level GardadexFormHost as
 * its parent form. A new tab can either be added or overwrite the selected tab. Closing or
 * overwriting a tab notifies content that implements INotifyOnClosed. After every add and close,
 * ShowOrHideTabs sets where the tab strip sits and whether the close button shows, based on the
 * tab count. HasTabs follows tabs.HasItems through a binding that is only set once AquaTabsLoaded
 * runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Forms = System.Windows.Forms;
using System.Windows.Forms.Integration;
using SelneRen.IGardadex_Interface;
using SelneRen.Gardadex;
using SelneRen.Gardadex.GeneralPurposeClasses;
using SelneRen.Gardadex.Shell;
using ShellLib;
using System.Threading;

namespace SelneRen.Gardadex.UI
{
    /// <summary>
    /// Interaction logic for AquaTabs.xaml
    /// </summary>
    public partial class AquaTabs : UserControl
    {
        public AquaTabs()
        {
            InitializeComponent();
        }

        public void AquaTabsLoaded(object sender, RoutedEventArgs e)
        {

            // The binding is created at load time, when tabs exists; from then on HasTabs changes
            // whenever tabs gains its first item or loses its last.
            Binding hasItemsBinding = new Binding("HasItems");
            hasItemsBinding.Mode = BindingMode.OneWay;
            hasItemsBinding.Source = tabs;
            BindingOperations.SetBinding(this, AquaTabs.HasTabsProperty, hasItemsBinding);

        }

        public void CloseCurrentTab(object sender, RoutedEventArgs e)
        {
            this.CloseCurrentTab();
        }

        #region Dependency Properties

        public static readonly DependencyProperty HasTabsProperty =
            DependencyProperty.Register("HasTabs", typeof(bool), typeof(AquaTabs), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

        #endregion

        #region Properties

        public bool HasTabs
        {
            get
            {
                try
                {
                    // The read goes through the dispatcher at Background priority, so other
                    // threads can call it; the caller blocks until the dispatcher runs it. If
                    // Invoke throws, the metadata default (false) is returned.
                    return (bool)this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Windows.Threading.DispatcherOperationCallback(delegate { return this.GetValue(HasTabsProperty); }), HasTabsProperty);
                }
                catch
                {
                    return (bool) HasTabsProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                // The write is queued and not awaited, so a read made right after a set may still
                // return the old value.
                this.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Background,
                    new SendOrPostCallback(delegate(object arg)
                    {
                        this.SetValue(HasTabsProperty, arg);
                    }),
                    value
                );
            }
        }

        public bool ShowClose
        {
            get
            {
                return CloseButton.Visibility == Visibility.Visible;
            }
            set
            {
                // False hides the button but keeps its layout space, unlike the Collapsed state
                // used by ShowOrHideTabs. ShowOrHideTabs overrides this on the next add or close.
                if (!value)
                {
                    this.CloseButton.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.CloseButton.Visibility = Visibility.Visible;
                }
            }

        }


        #endregion

        #region Public Methods

        public bool IsSelectedTab(TabItem tabItem)
        {
            return tabItem == tabs.SelectedItem;
        }

        public void AddTab(string title, Forms.Control control, bool Focus, bool Overwrite)
        {
            WindowsFormsHost windowsFormsHost = new WindowsFormsHost();

            // With no tabs there is nothing selected to overwrite, so the first tab is always new
            // and always focused.
            if (!tabs.HasItems)
            {
                Focus = true;
                Overwrite = false;
            }
            

            GardadexFormHost host = null;
            // GardadexControl instances are placed in a non-top-level GardadexFormHost so they have a
            // parent form inside the WindowsFormsHost.
            if (control is GardadexControl)
            {
                host = new GardadexFormHost();
                host.Controls.Add(control);
                ((GardadexControl)control).ParentForm = host;
                host.TopLevel = false;
                control.Dock = System.Windows.Forms.DockStyle.Fill;
                host.Dock = System.Windows.Forms.DockStyle.Fill;
                windowsFormsHost.Child = host;
            }
            else
            {
                windowsFormsHost.Child = control;
            }


            TabItem tabItem;

            if (Overwrite)
            {
                tabItem = ((TabItem)tabs.SelectedItem);
                
                // tell person this tab is closed
                // have to call our own version of this function to handle difference of winformshost and WPF user control
                NotifyTabClosed(tabItem); 
            }
            else
            {
                tabItem = new TabItem();
            }

            // This holds only in the GardadexControl branch, where Controls.Add made the host the
            // control's parent. The host is told which tab holds it.
            if (control.Parent is GardadexFormHost)
            {
                GardadexFormHost parent = (GardadexFormHost)control.Parent;
                parent.ParentTabItem = tabItem;
            }

            tabItem.Header = title;
            
            // remember old item for deletion
            object oldItem = tabItem.Content;

            // putup new item
            tabItem.Content = windowsFormsHost;

            if (!Overwrite)
            {
                tabs.Items.Add(tabItem);
            }

            if (Focus)
            {
                // Focus passes from the outside in: tab selection, the WPF host, the form host,
                // then the control itself.
                tabs.SelectedItem = tabItem;
                windowsFormsHost.Focus();
                if (host != null)
                {
                    host.Activate();
                    host.Focus();
                }
                control.Focus();
            }

            ShowOrHideTabs();

            // clean up old item
            if (oldItem is IDisposable)
            {
                try
                {
                    IDisposable item = (IDisposable)oldItem;
                    item.Dispose();
                }
                catch (Exception ex)
                {
                    ShellLib.Globals.HandleUnexpectedError(ex);
                }
            }
        }

        /// <summary>
        /// Follows the same first-tab and overwrite rules as the Windows Forms overload, but the
        /// replaced content is only notified, not disposed.
        /// </summary>
        public void AddTab(string title, Control control, bool Focus, bool Overwrite)
        {
            if (!tabs.HasItems)
            {
                Focus = true;
                Overwrite = false;
            }

            TabItem tabItem;

            if (Overwrite)
            {
                tabItem = ((TabItem)tabs.SelectedItem);

                // tell person this tab is closed
                // have to call our own version of this function to handle difference of winformshost and WPF user control
                NotifyTabClosed(tabItem);
            }
            else
            {
                tabItem = new TabItem();
            }

            tabItem.Header = title;
            tabItem.Content = control;

            if (!Overwrite)
            {
                tabs.Items.Add(tabItem);
            }

            if (Focus)
            {
                tabs.SelectedItem = tabItem;
            }

            ShowOrHideTabs();
        }

        public void ShowOrHideTabs()
        {
            // Two or more tabs put the strip on top and show the close button. With 0 or 1 tab,
            // for example a single page, the strip moves to the bottom and the close button is
            // collapsed.
            if (tabs.Items.Count > 1)
            {
                tabs.TabStripPlacement = Dock.Top;

                CloseButton.Visibility = Visibility.Visible;

            }
            else
            {
                tabs.TabStripPlacement = System.Windows.Controls.Dock.Bottom;

                CloseButton.Visibility = Visibility.Collapsed;
            }

        }

        public void CloseCurrentTab()
        {
            CloseTab((TabItem)tabs.SelectedItem);
        }

        /// <summary>
        /// For a WindowsFormsHost only the direct child is checked. A GardadexControl wrapped in
        /// GardadexFormHost is notified only if the host implements INotifyOnClosed.
        /// </summary>
        public void NotifyTabClosed(TabItem tab)
        {
            // The content itself is checked first, so content that implements INotifyOnClosed is
            // notified directly and no host child is checked.
            if (tab.Content is INotifyOnClosed)
            {
                ((INotifyOnClosed)tab.Content).Closed();
            }
            else
            {
                if (tab.Content is System.Windows.Forms.Integration.WindowsFormsHost)
                {
                    WindowsFormsHost host = (WindowsFormsHost)tab.Content;
                    if (host.Child is INotifyOnClosed)
                    {
                        ((INotifyOnClosed)host.Child).Closed();
                    }
                }
            }

        }

        public void NotifyAllTabsClosing()
        {
            // Only sends notifications; every tab stays in place.
            foreach (TabItem tab in tabs.Items)
            {
                NotifyTabClosed(tab);
            }
        }

        public void CloseTab(TabItem tab)
        {
            // The tab is removed before it is notified, and its content is cleared but not
            // disposed.
            tabs.Items.Remove(tab);
            NotifyTabClosed(tab);
            tab.Content = null;
            ShowOrHideTabs();
        }

        public void ClearTabs()
        {
            // Each pass closes the tab that is currently selected; the count falls by one as long
            // as removing it leaves another tab selected.
            while (tabs.Items.Count > 0)
            {
                CloseCurrentTab();
            }
        }

        public void Print()
        {
        }

        public void PrintPreview()
        {
        }
        #endregion

        public void NextTab()
        {
            // Moves the selection one tab to the right; this method does no wrap-around.
            tabs.SelectedIndex++; 
        }
        
        public int SelectedIndex; 
    }
}
