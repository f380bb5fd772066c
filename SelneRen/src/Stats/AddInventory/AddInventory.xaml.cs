/*
 * Lets a user enter received stock against a server session: it loads carriers, product types,
 * vendors and a session id, finds products by barcode, and sends each entered item to the server.
 * RefreshProductTypes posts the load request, and onRefreshProductTypesData parses the reply,
 * rebuilding the carrier map, the three product lists and the UPC lookup, with list and UI changes
 * made through Dispatcher.Invoke. Entered items pass through three list boxes: AddButton_Click
 * appends to the pending list, ProcessItem sends its head, and onProductAdded moves that entry to
 * the processed or error list and then sends the next. Entries from either of those lists can be
 * reopened in edit mode and queued again. The session id from the load reply is attached to later
 * requests, and a reload follows any change to the product types made through the editor or the
 * delete button.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Windows.Data;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ShellLib;
using SelneRen.Gardadex.Shell;
using SelneRen.Gardadex.Stats;
using SelneRen.Gardadex.UI;

namespace SelneRen.Stats.AddInventory
{
    /// <summary>
    /// Interaction logic for AddInventory.xaml
    /// </summary>

    public partial class AddInventory : System.Windows.Controls.Grid
    {
        /// <summary>
        /// Stays null until a load reply carries a session element; while it is null, requests
        /// leave out session_id.
        /// </summary>
        private string SessionID;
        private NameValueCollection uploadData = new NameValueCollection();
        /// <summary>
        /// Carrier names by carrier id, cleared and refilled on each load; a product looks up its
        /// carrier name here as soon as it is read, so it finds only carriers that came earlier in
        /// the reply.
        /// </summary>
        private StringDictionary CarriersByCarrierId = new StringDictionary();
        private HybridDictionary ProductTypesByProductId = new HybridDictionary();
        /// <summary>
        /// One collection per product type; ListAllProductTypes fills the combo box from them in
        /// the order phones, accessories, serialized accessories.
        /// </summary>
        private ObservableCollection<ProductInformation> accessories = new ObservableCollection<ProductInformation>();
        private ObservableCollection<ProductInformation> phones = new ObservableCollection<ProductInformation>();
        private ObservableCollection<ProductInformation> serializeAccessories = new ObservableCollection<ProductInformation>();
        /// <summary>
        /// Vendors from the last load, plus any new vendor created through the vendor dialog; it is
        /// handed to VendorInformation and emptied by ClearProducts on each reload.
        /// </summary>
        private ArrayList Vendors = new ArrayList();
        /// <summary>
        /// Maps barcodes to products and can return several products for one barcode; it is flushed
        /// and refilled on each load.
        /// </summary>
        InventoryUPCLookup inventoryUPCLookup = new InventoryUPCLookup();
        /// <summary>
        /// EditMode and editedEntryItem are set together by ChangeToEditMode and cleared together
        /// by ChangeBackToAddMode; while EditMode is true, AddButton_Click reuses editedEntryItem
        /// instead of making a new entry.
        /// </summary>
        private bool EditMode;
        private InventoryEntryItem editedEntryItem;
        private CollectionView SortedPhones;
        private CollectionView SortedAccessories;
        private bool FocusSim = true;
        private bool FocusKitNumber = true;
        private OpenInventoryEditor inventoryEditor;
        private VendorInformation vendorInformation;
        /// <summary>
        /// The vendor and invoice number from the last dialog closed with OK; they are passed back
        /// when the dialog is opened again.
        /// </summary>
        private Vendor vendorChosen;
        private string InvoiceNumber;

        /// <summary>
        /// The load request starts before the collection views are built; the collections are
        /// filled later, when the reply arrives.
        /// </summary>
        public AddInventory()
        {
            InitializeComponent();
            RefreshProductTypes();
            upcTextBox.Focus();
            SortedPhones = new CollectionView(phones);
            SortedAccessories = new CollectionView(accessories);
        }

        private void RefreshProductTypes()
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                // The first load goes out without a session id; reloads after a product type is
                // added, edited or deleted send the id the earlier reply set.
                if (SessionID != null)
                    parameters.Add("session_id", SessionID);
                
                // The reply is parsed by onRefreshProductTypesData.
                Globals.uploadDataAsync(false, false, "stats/on_load_add_inventory.php", parameters, new Globals.XmlCallBack(onRefreshProductTypesData), true, null);
            }
            catch (Exception exn)
            {
                Globals.HandleUnexpectedError(exn);
                System.Windows.MessageBox.Show("Loading error");
            }
        }


        /// <summary>
        /// Vendors is cleared as well, so a reload replaces the vendor list with the server's,
        /// dropping any vendor added locally through the dialog.
        /// </summary>
        private void ClearProducts()
        {
            phones.Clear();
            accessories.Clear();
            serializeAccessories.Clear();
            Vendors.Clear();
        }

        /// <summary>
        /// Lets one ProductInformation be passed through Dispatcher.Invoke to AddPhone,
        /// AddAccessory or AddSerializeAccessory.
        /// </summary>
        private delegate void AddProductDelegate(ProductInformation productInfo);

        private void AddPhone(ProductInformation productInfo)
        {
            phones.Add(productInfo);
        }

        private void AddAccessory(ProductInformation productInfo)
        {
            accessories.Add(productInfo);
        }

        private void AddSerializeAccessory(ProductInformation productInfo)
        {
            serializeAccessories.Add(productInfo);
        }


        /// <summary>
        /// Walks the load reply node by node, acting on carrier, product, session and vendor start
        /// elements and skipping every other node. The maps and lists are emptied first, so a
        /// reload replaces the earlier contents rather than adding to them.
        /// </summary>
        private void onRefreshProductTypesData(XmlTextReader xmlReader, object Object)
        {
            CarriersByCarrierId.Clear();
            ProductTypesByProductId.Clear();

            // The product lists back views shown on screen, so they are cleared through the
            // dispatcher; the two maps are plain fields cleared directly.
            Dispatcher.Invoke(DispatcherPriority.Normal, new Globals.NoArgumentDelegate(ClearProducts));

             inventoryUPCLookup.Flush();
            xmlReader.MoveToFirstAttribute();

            // Each pass handles the current node and then advances with Read; the loop ends at the
            // end of the reply.
            while (!xmlReader.EOF)
            {
                if (xmlReader.Name == "carrier" && xmlReader.IsStartElement())
                {
                    // Carrier names arrive base64 encoded and are decoded; ids are stored as sent.
                    CarriersByCarrierId.Add(xmlReader.GetAttribute("id"), Globals.FromBase64(xmlReader.GetAttribute("name")));
                }
                else if (xmlReader.Name == "product" && xmlReader.IsStartElement())
                {
                    // A failure part way through one product is shown and the loop goes on with
                    // the next node; steps already done for that product, such as adding it to its
                    // list, are kept.
                    try
                    {
                        ProductInformation productInfo = new ProductInformation();
                        productInfo.ProductId = xmlReader.GetAttribute("product_id");
                        productInfo.ProductName = Globals.FromBase64(xmlReader.GetAttribute("name"));
                        string type = xmlReader.GetAttribute("type");

                        // Only "phone" and "serialize" are matched; any other type value, or none,
                        // makes the product an accessory.
                        if (type == "phone")
                        {
                            productInfo.productType = ProductInformation.ProductType.phone;
                            Dispatcher.Invoke(DispatcherPriority.Normal, new AddProductDelegate(AddPhone), productInfo);
                        }
                        else if (type == "serialize")
                        {
                            productInfo.productType = ProductInformation.ProductType.serializeAccessory;
                            Dispatcher.Invoke(DispatcherPriority.Normal, new AddProductDelegate(AddSerializeAccessory), productInfo);
                        }
                        else
                        {
                            productInfo.productType = ProductInformation.ProductType.accessory;
                            Dispatcher.Invoke(DispatcherPriority.Normal, new AddProductDelegate(AddAccessory), productInfo);
                        }

                        // The product is already in its list at this point; it is the same object,
                        // so the barcodes and carrier set below show up in the list too. Each
                        // non-empty barcode is registered separately, so a scan of either upc or
                        // upc2 finds the product.
                        string upc = Globals.FromBase64(xmlReader.GetAttribute("upc"));
                        if (upc != null && upc.Length > 0)
                        {
                            productInfo.upc = upc;
                            inventoryUPCLookup.AddUPC(upc, productInfo);
                        }

                        string upc2 = Globals.FromBase64(xmlReader.GetAttribute("upc2"));
                        if (upc2 != null && upc2.Length > 0)
                        {
                            productInfo.upc2 = upc2;
                            inventoryUPCLookup.AddUPC(upc2, productInfo);
                        }

                        // A product with no carrier_id keeps its default carrier fields; an id not
                        // yet in the map gives a null carrier name.
                        string carrierId = xmlReader.GetAttribute("carrier_id");
                        if (carrierId != null)
                        {
                            productInfo.CarrierId = carrierId;
                            productInfo.CarrierName = CarriersByCarrierId[carrierId];
                        }
                    }
                    catch (Exception e)
                    {
                        Globals.HandleUnexpectedError(e);
                        System.Windows.MessageBox.Show(e.Message);
                    }
                }
                else if (xmlReader.Name == "session" && xmlReader.IsStartElement())
                {
                    // Later requests in this control send this id as session_id.
                    SessionID = xmlReader.GetAttribute("id");
                }
                else if (xmlReader.Name == "vendor" && xmlReader.IsStartElement())
                {
                    // Vendor name and id are used as sent, without base64 decoding.
                    Vendors.Add(new Vendor(xmlReader.GetAttribute("name"), xmlReader.GetAttribute("id")));
                }
                xmlReader.Read();
            }
            // The combo box is refilled from the new lists before the control is enabled.
            Dispatcher.Invoke(DispatcherPriority.Normal, new Globals.NoArgumentDelegate(ResetProductTypeList));
            Dispatcher.Invoke(DispatcherPriority.Normal, new Globals.NoArgumentDelegate(EnableControl));
        }

        private void EnableControl()
        {
            this.IsEnabled = true;
        }

        /// <summary>
        /// Adapts ListAllProductTypes, which has an event handler signature, to the no-argument
        /// delegate used with Dispatcher.Invoke.
        /// </summary>
        private void ResetProductTypeList()
        {
            this.ListAllProductTypes(this, new EventArgs());
        }

        /// <summary>
        /// An empty key or a barcode with no match plays the error sound and puts focus back on the
        /// UPC box with its text selected; one match is selected at once; several matches open a
        /// chooser. For example, a barcode stored as upc on one product and upc2 on another returns
        /// two matches and opens the chooser listing both.
        /// </summary>
        private void FindProductTypeByUPC(string key)
        {
            if (key.Length == 0)
            {
                upcTextBox.Focus();
                upcTextBox.SelectAll();

                ShellApi.PlayErrorSound();
                return;
            }

            ArrayList prodInfoArray = inventoryUPCLookup.SearchForUPC(key);
            if (prodInfoArray.Count == 0)
            {
                // upc not found
                ShellApi.PlayErrorSound();

                ErrorLabel.Text = "UPC NOT FOUND";
                upcTextBox.Focus();
                upcTextBox.SelectAll();

                return;
            }
            else if (prodInfoArray.Count > 1)
            {
                // duplicate upc's
                ArrayList ItemsToDisplay = new ArrayList();
                for (int i = 0; i < prodInfoArray.Count; i++)
                {
                    ItemsToDisplay.Add(prodInfoArray[i]);
                }
                ItemChooser itemChooser = new ItemChooser("Duplicate UPC", "There is more than one item with that barcode.  Please choose an item.", ItemsToDisplay);
                // The choice is applied in chooser_Closed; this method returns right after showing
                // the chooser.
                itemChooser.Closed += chooser_Closed;
                itemChooser.Show();
                return;
            }
            else
            {
                this.FinishProductChoice((ProductInformation)prodInfoArray[0]);
            }
        }

        /// <summary>
        /// Either branch ends with the product selected. A product the combo box does not hold yet,
        /// as before the load has filled it, is added first.
        /// </summary>
        private void FinishProductChoice(ProductInformation productInfo)
        {
            if (productTypeComboBox.Items.IndexOf(productInfo) != -1)
            {
                productTypeComboBox.SelectedItem = productInfo;
                return;
            }

            productTypeComboBox.Items.Add(productInfo);
            productTypeComboBox.SelectedItem = productInfo;
        }

        /// <summary>
        /// Resets the type selection and any shown error, and lists every product type. It is also
        /// called once after each load to bring the screen to a known state.
        /// </summary>
        private void ListAllProductTypes(object sender, System.EventArgs e)
        {
            // The selection is cleared before the items are replaced, so no stale product stays
            // selected.
            productTypeComboBox.SelectedIndex = -1;
            productTypeComboBox.Items.Clear();
            foreach (ProductInformation productInfo in phones)
            {
                productTypeComboBox.Items.Add(productInfo);
            }
            foreach (ProductInformation productInfo in accessories)
            {
                productTypeComboBox.Items.Add(productInfo);
            }
            foreach (ProductInformation productInfo in serializeAccessories)
            {
                productTypeComboBox.Items.Add(productInfo);
            }
            ErrorLabel.Text = "";
        }

        /// <summary>
        /// Only Esn and Sim are cleared; product, quantity, purchase price and kit number keep
        /// their values for the next entry.
        /// </summary>
        private void ChangeBackToAddMode()
        {
            EditMode = false;
            AddButton.Content = "Add";
            CancelEdit.Visibility = Visibility.Collapsed;

            Esn.Clear();
            Sim.Clear();
            editedEntryItem = null;
            ErrorLabel.Text = "";
        }




        /// <summary>
        /// Puts an entry's values back into the form and marks it as being edited; AddButton_Click
        /// clears that mark when the entry is saved. Accessories restore only the quantity and
        /// phones restore price, SIM, ESN and kit number, while a serialized accessory restores
        /// none of these fields.
        /// </summary>
        private void ChangeToEditMode(InventoryEntryItem entryItem)
        {
            EditMode = true;
            AddButton.Content = "Save";
            ErrorLabel.Text = entryItem.ErrorMessage;
            entryItem.Editing = true;
            CancelEdit.Visibility = Visibility.Visible;

            productTypeComboBox.SelectedItem = entryItem.productInfo;

            this.editedEntryItem = entryItem;

            if (entryItem.productInfo.productType == ProductInformation.ProductType.accessory)
            {
                Quantity.Text = entryItem.Quantity.ToString();
            }
            else if (entryItem.productInfo.productType == ProductInformation.ProductType.phone)
            {
                PurchasePrice.Text = entryItem.PurchasePrice.ToString();
                Sim.Text = entryItem.Sim;
                Esn.Text = entryItem.Esn;
                KitNumber.Text = entryItem.KitNumber;
            }
        }

        /// <summary>
        /// Casts its argument to InventoryEntryItem, which throws InvalidCastException for any
        /// other type, and forwards it to the typed overload.
        /// </summary>
        private void ProcessProductInfo(object productInfo)
        {
            ProcessProductInfo((InventoryEntryItem)productInfo);
        }

        /// <summary>
        /// Sends one pending entry to the server; onProductAdded then files it as processed or
        /// errored. Accessories are added by quantity, phones and serialized items one at a time
        /// (an entry that already has a PhoneInventoryId changes that unit).
        /// </summary>
        private void ProcessProductInfo(InventoryEntryItem entryItem)
        {
            NameValueCollection parameters = new NameValueCollection();
            if (SessionID != null)
            {
                parameters.Add("session_id", SessionID);
            }
            parameters.Add("product_id", entryItem.productInfo.ProductId);
            // The purchase price is sent for every type; quantity goes only with accessories, and
            // ESN, SIM and kit number only with the other types.
            parameters.Add("purchase_price", entryItem.PurchasePrice.ToString());
            if (entryItem.productInfo.productType == ProductInformation.ProductType.accessory)
            {
                parameters.Add("quantity", entryItem.Quantity.ToString());
                // The entry is passed as the callback state, so onProductAdded knows which entry
                // the reply belongs to.
                Globals.uploadDataAsync(false, false, "stats/add_accessory_inventory2.php", parameters, new Globals.XmlCallBack(onProductAdded), true, entryItem);
            }
            else
            {
                // Serialized accessories take this same path as phones.
                if (entryItem.PhoneInventoryId != null)
                {
                    parameters.Add("phone_inventory_id", entryItem.PhoneInventoryId);
                }
                parameters.Add("esn", entryItem.Esn);
                parameters.Add("sim", entryItem.Sim);
                parameters.Add("kit_number", entryItem.KitNumber);
                Globals.uploadDataAsync(false, false, "stats/add_phone_inventory2.php", parameters, new Globals.XmlCallBack(onProductAdded), true, entryItem);
            }
        }

        public delegate void EntryItemDelegate(InventoryEntryItem entryItem);

        /// <summary>
        /// Newest results go to the top of the processed list.
        /// </summary>
        private void SetPendingItemToProcessed(InventoryEntryItem entryItem)
        {
            this.PendingListBox.Items.Remove(entryItem);
            this.ProcessedListBox.Items.Insert(0, entryItem);
        }

        /// <summary>
        /// Besides moving the entry to the top of the error list, it enables the clear button and
        /// shows the server's message.
        /// </summary>
        private void SetPendingItemToErrored(InventoryEntryItem entryItem)
        {
            this.PendingListBox.Items.Remove(entryItem);
            this.errorListBox.Items.Insert(0, entryItem);
            this.ClearErrorsButton.IsEnabled = true;
            this.ErrorLabel.Text = entryItem.ErrorMessage;
        }

        /// <summary>
        /// An error element sets the entry's message and a phone_inventory_id element clears it and
        /// stores the id, so the last of the two in the reply decides the outcome: an error
        /// followed by an id counts as processed, an id followed by an error counts as errored. An
        /// accessory reply with neither element leaves the message null from AddButton_Click, and
        /// the entry counts as processed.
        /// </summary>
        private void onProductAdded(XmlTextReader xmlReader, object ObjectRequested)
        {
            InventoryEntryItem entryItem = (InventoryEntryItem)ObjectRequested;

            xmlReader.MoveToFirstAttribute();

            while (!xmlReader.EOF)
            {
                if (xmlReader.Name == "error" && xmlReader.IsStartElement())
                {
                    entryItem.ErrorMessage = Globals.FromBase64(xmlReader.ReadString());
                }
                else if (xmlReader.Name == "phone_inventory_id" && xmlReader.IsStartElement())
                {
                    entryItem.ErrorMessage = "";
                    entryItem.PhoneInventoryId = xmlReader.GetAttribute("value");
                }

                xmlReader.Read();
            }

            // A null or empty message both count as success.
            if (entryItem.ErrorMessage != null && entryItem.ErrorMessage.Length > 0)
            {
                // there was an error
                Dispatcher.Invoke(DispatcherPriority.Normal, new EntryItemDelegate(SetPendingItemToErrored), entryItem);
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new EntryItemDelegate(SetPendingItemToProcessed), entryItem);
            }
            // The next queued entry is sent once this one has its answer.
            Dispatcher.Invoke(DispatcherPriority.Normal, new Globals.NoArgumentDelegate(ProcessItem));
        }

        private void SearchButton_Click(object sender, System.EventArgs e)
        {
            FindProductTypeByUPC(upcTextBox.Text);
        }

        /// <summary>
        /// Queues the entered item in the pending list (in edit mode, the edited entry with its new
        /// values) and sends it when nothing is waiting ahead of it. A processed accessory entry
        /// that is edited first has its old quantity taken back out.
        /// </summary>
        private void AddButton_Click(object sender, System.EventArgs e)
        {
            // Empty boxes fall back to these defaults: price "" and quantity "" give 0 and 1,
            // price "12.50" gives 12.50, and price "abc" is rejected below.
            decimal purchasePrice = 0;
            int quantity = 1;
            if (!(productTypeComboBox.SelectedItem is ProductInformation))
            {
                ShellApi.PlayErrorSound();
                ErrorLabel.Text = "Choose a product first";
                upcTextBox.Focus();
                return;
            }
            if ((PurchasePrice.Text.Length > 0 && !decimal.TryParse(PurchasePrice.Text, out purchasePrice))
                || (Quantity.Text.Length > 0 && !int.TryParse(Quantity.Text, out quantity)))
            {
                ShellApi.PlayErrorSound();
                ErrorLabel.Text = "Invalid purchase price or quantity";
                return;
            }

            // In edit mode the same object is reused, so which list it sits in tells what has to
            // be undone.
            InventoryEntryItem entryItem = EditMode ? editedEntryItem : new InventoryEntryItem((ProductInformation)productTypeComboBox.SelectedItem);
            // An accessory that was already processed has its old quantity taken back out on the
            // server before it is sent again. The request reads entryItem.Quantity before it is
            // overwritten below; for example, an entry processed with 5 and edited to 3 sends a
            // delete of 5 and then an add of 3. A phone is not deleted; it is re-sent with its
            // PhoneInventoryId.
            if (ProcessedListBox.Items.Contains(entryItem) && entryItem.productInfo.productType == ProductInformation.ProductType.accessory)
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("delete_product", "true");
                if (SessionID != null)
                {
                    parameters.Add("session_id", SessionID);
                }
                parameters.Add("product_id", entryItem.productInfo.ProductId);
                parameters.Add("quantity", entryItem.Quantity.ToString());
                Globals.uploadDataRaw(false, "stats/add_accessory_inventory2.php", parameters);
            }
            // Removing from both lists is harmless for a new entry, which is in neither.
            ProcessedListBox.Items.Remove(entryItem);
            errorListBox.Items.Remove(entryItem);

            // The product comes from the current combo selection, so an edit can move an entry to
            // a different product.
            entryItem.productInfo = (ProductInformation)productTypeComboBox.SelectedItem;
            entryItem.Editing = false;
            entryItem.ErrorMessage = null;
            entryItem.Quantity = quantity;
            entryItem.PurchasePrice = purchasePrice;
            entryItem.Esn = Esn.Text.Trim();
            entryItem.Sim = Sim.Text.Trim();
            entryItem.KitNumber = KitNumber.Text.Trim();
            PendingListBox.Items.Add(entryItem);
            ChangeBackToAddMode();
            Esn.Focus();
            // A count of 1 means the pending list was empty before this entry, so no request is
            // waiting and this one is sent now; otherwise onProductAdded reaches it after the
            // entries ahead of it. For example, three quick scans send the first at once while the
            // second and third wait.
            if (PendingListBox.Items.Count == 1)
            {
                ProcessItem();
            }
        }

        /// <summary>
        /// Only the head of the pending list is sent; it stays there until its reply moves it out.
        /// </summary>
        private void ProcessItem()
        {
            if (PendingListBox.Items.Count> 0)
            {
               ProcessProductInfo ((InventoryEntryItem)PendingListBox.Items[0]);
            }
        }

        /// <summary>
        /// For accessories the UPC box shows upc2, for the other types upc; with no selection it is
        /// emptied and the edit and delete buttons are disabled.
        /// </summary>
        private void productTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ErrorLabel.Text = "";

            if (productTypeComboBox.SelectedIndex == -1)
            {
                EditTypeButton.IsEnabled = false;
                DeleteTypeButton.IsEnabled = false;
                upcTextBox.Clear();
                return;
            }

            ProductInformation productInfo = (ProductInformation)productTypeComboBox.Items[productTypeComboBox.SelectedIndex];
            if (productInfo.productType == ProductInformation.ProductType.accessory)
            {
                upcTextBox.Text = productInfo.upc2;
            }
            else 
            {
                upcTextBox.Text = productInfo.upc;
            }

            EditTypeButton.IsEnabled = true;
            DeleteTypeButton.IsEnabled = true;
        }

        /// <summary>
        /// The editor gets the carrier map and the selected product; closing it with OK reloads all
        /// product types.
        /// </summary>
        private void EditButton_Click(object sender, System.EventArgs e)
        {
            ProductInformation prodInfo = (ProductInformation)productTypeComboBox.Items[productTypeComboBox.SelectedIndex];

            OpenInventoryEditor inventoryEditor = new OpenInventoryEditor(CarriersByCarrierId, prodInfo);
            inventoryEditor.Closed += inventoryEditor_Closed;
            inventoryEditor.Show();
        }

        /// <summary>
        /// The editor opens with type none for a new product type, and closing it with OK reloads
        /// the list.
        /// </summary>
        private void AddTypeButton_Click(object sender, System.EventArgs e)
        {
            ProductInformation.ProductType productType = ProductInformation.ProductType.none;

            inventoryEditor = new OpenInventoryEditor(CarriersByCarrierId, productType);
            inventoryEditor.Closed += inventoryEditor_Closed;
            inventoryEditor.Show();
        }

        /// <summary>
        /// After the delete request the whole list is reloaded from the server, not trimmed
        /// locally; the confirmation defaults to No.
        /// </summary>
        private void DeleteButton_Click(object sender, System.EventArgs e)
        {
            if (productTypeComboBox.SelectedIndex != -1)
            {
                ProductInformation prodInfo = (ProductInformation)productTypeComboBox.Items[productTypeComboBox.SelectedIndex];

                if (System.Windows.MessageBox.Show("Are you sure you want to remove \"" + prodInfo.ToString() + "\"?",
                    "Verify", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    NameValueCollection parameters = new NameValueCollection();
                    parameters.Add("delete_me", prodInfo.ProductId);
                    Globals.uploadDataRaw(false, "stats/add_accessory_type2.php", parameters);
                    RefreshProductTypes();
                }
            }
        }

        /// <summary>
        /// While the UPC box has focus, Enter runs the barcode search instead of adding an item.
        /// </summary>
        private void upcTextBox_Enter (object sender, System.EventArgs e)
        {
            SearchButton.IsDefault = true;
        }

        private void upcTextBox_Leave (object sender, System.EventArgs e)
        {
            // The Add button becomes the default again only when Globals.MainWindow is set.
            MainWindow mainWindow = Globals.MainWindow;
            if (mainWindow != null)
            {
                AddButton.IsDefault = true;
                SearchButton.IsDefault = false;
            }
        }

        private void StatsInventoryEntry_Enter(object sender, System.EventArgs e)
        {
            if (SearchButton.IsDefault)
            {
                AddButton.IsDefault = true;
                SearchButton.IsDefault = false;
            }
        }

        /// <summary>
        /// Editing and deleting apply to the selected processed entry, so both buttons follow the
        /// selection.
        /// </summary>
        private void ProcessedListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            if (ProcessedListBox.SelectedIndex == -1)
            {
                this.EditEnteredItemButton.IsEnabled = false;
                this.DeleteEnteredItemButton.IsEnabled = false;
                return;
            }

            this.EditEnteredItemButton.IsEnabled = true;
            this.DeleteEnteredItemButton.IsEnabled = true;
        }

        /// <summary>
        /// Empties the error list only on screen; no request is sent. The confirmation defaults to
        /// Yes.
        /// </summary>
        private void ClearErrorsButton_Click(object sender, System.EventArgs e)
        {
            if (System.Windows.MessageBox.Show("Are you sure you want to remove all items?",
                                           "", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
            {
                errorListBox.SelectedIndex = -1;
                errorListBox.Items.Clear();
                errorListBox.IsEnabled = true;
                ClearErrorsButton.IsEnabled = false;
            }
        }

        private void errorListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            if (errorListBox.SelectedIndex == -1)
            {
                EditErrorButton.IsEnabled = false;
                DeleteErrorButton.IsEnabled = false;
                return;
            }

            EditErrorButton.IsEnabled = true;
            DeleteErrorButton.IsEnabled = true;
        }

        private void EditErrorButton_Click(object sender, System.EventArgs e)
        {
            this.ChangeToEditMode((InventoryEntryItem)errorListBox.SelectedItem);
        }

        private void DeleteErrorButton_Click(object sender, System.EventArgs e)
        {
            // Removes the entry from the list only; no request is sent.
            errorListBox.Items.RemoveAt(errorListBox.SelectedIndex);
        }

        private void EditEnteredItemButton_Click(object sender, System.EventArgs e)
        {
            ChangeToEditMode((InventoryEntryItem)ProcessedListBox.SelectedItem);
        }

        /// <summary>
        /// Phones are deleted by PhoneInventoryId and accessories by product id and quantity, each
        /// after a confirmation that defaults to No. A serialized accessory matches neither branch,
        /// so nothing happens for it.
        /// </summary>
        private void DeleteEnteredItemButton_Click(object sender, System.EventArgs e)
        {
            InventoryEntryItem entryItem = (InventoryEntryItem)ProcessedListBox.SelectedItem;
            if (entryItem.productInfo.productType == ProductInformation.ProductType.phone)
            {
                if (System.Windows.MessageBox.Show("Are you sure you want to remove this phone from your inventory?  A ticket will be created to the trash bin",
                                                "", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    NameValueCollection parameters = new NameValueCollection();
                    parameters.Add("delete_product", "true");
                    if (SessionID != null)
                    {
                        parameters.Add("session_id", SessionID);
                    }
                    parameters.Add("phone_inventory_id", entryItem.PhoneInventoryId);
                    Globals.uploadDataRaw(false, "stats/add_phone_inventory2.php", parameters);
                    ProcessedListBox.Items.Remove(entryItem);
                    this.ProcessedListBox.SelectedIndex = -1;
                }
            }
            else if (entryItem.productInfo.productType == ProductInformation.ProductType.accessory)
            {
                if (System.Windows.MessageBox.Show("Are you sure you want to remove these accessories from your inventory?",
                                            "", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    NameValueCollection parameters = new NameValueCollection();
                    parameters.Add("delete_product", "true");
                    if (SessionID != null)
                    {
                        parameters.Add("session_id", SessionID);
                    }
                    parameters.Add("product_id", entryItem.productInfo.ProductId);
                    parameters.Add("quantity", entryItem.Quantity.ToString());
                    Globals.uploadDataRaw(false, "stats/add_accessory_inventory2.php", parameters);
                    ProcessedListBox.Items.Remove(entryItem);
                    ProcessedListBox.SelectedIndex = -1;
                }
            }
        }

        private void CancelEdit_Click(object sender, System.EventArgs e)
        {
            this.ChangeBackToAddMode();
        }

        

        /// <summary>
        /// Only an editor closed with OK reloads the product types; any other result changes
        /// nothing.
        /// </summary>
        private void inventoryEditor_Closed(object sender, EventArgs e)
        {
            if (sender is OpenInventoryEditor)
            {
                if (((OpenInventoryEditor)sender).DialogResult == System.Windows.Forms.DialogResult.OK)
                    RefreshProductTypes();
            }
        }

        private void chooser_Closed(object sender, EventArgs e)
        {
            if (sender is ItemChooser)
            {
                ItemChooser chooser = (ItemChooser)sender;
                // A chooser placed inside a parent is detached before the result is checked, so it
                // is removed whether it was cancelled or not; a shown window has no parent.
                if (chooser.Parent != null)
                {
                    chooser.Parent.Controls.Remove(chooser);
                }
                if (chooser.DialogResult == System.Windows.Forms.DialogResult.Cancel || chooser.SelectedIndex == -1)
                {
                    return;
                }

                this.FinishProductChoice((ProductInformation)chooser.SelectedItem);
            }
        }

        /// <summary>
        /// The dialog starts with the current vendor list and the last accepted vendor and invoice
        /// number.
        /// </summary>
        private void sessionInfoButton_Click(object sender, System.EventArgs e)
        {
            vendorInformation = new VendorInformation(Vendors, vendorChosen, InvoiceNumber);
            vendorInformation.Closed += vendorInformation_Closed;
            vendorInformation.Show();
        }

        /// <summary>
        /// On OK it stores the vendor and invoice number and posts them with the session id and,
        /// for a known vendor, its id. A new vendor has no id, so its id is read from the reply's
        /// vendor element, and it is added to Vendors unless an entry with that id is already
        /// there.
        /// </summary>
        private void vendorInformation_Closed(object sender, EventArgs e)
        {
            if (vendorInformation != null)
            {
                if(vendorInformation.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    vendorChosen = vendorInformation.Vendor;

                    NameValueCollection parameters = new NameValueCollection();
                    parameters.Add("session_id", this.SessionID);
                    parameters.Add("vendor_name", vendorChosen.Name);
                    parameters.Add("invoice_number", vendorInformation.InvoiceNumber);
                    InvoiceNumber = vendorInformation.InvoiceNumber;
                    if (vendorChosen.ID != null) //if this is populated then we didn't add a new vendor
                    {
                        parameters.Add("vendor_id", vendorChosen.ID);
                    }

                    // Unlike the other requests here, this reply is read in this method instead of
                    // in a callback.
                    XmlTextReader xmlReader = Globals.uploadDataGetXml(false, false, "stats/inventory_session_update.php", parameters);

                    //set vendor id
                    while (!xmlReader.EOF)
                    {
                        if (xmlReader.Name == "vendor")
                        {
                            if (vendorChosen.ID == null)
                            {
                                vendorChosen = new Vendor(xmlReader.GetAttribute("name"), xmlReader.GetAttribute("id"));
                                
                                bool vendorChosenExists = false; //if the vendor exists in the autocomplete portion
                                foreach (Vendor v in Vendors)
                                {
                                    if (v.ID == vendorChosen.ID)
                                    {
                                        vendorChosenExists = true;
                                    }
                                }
                                if (vendorChosenExists == false)
                                {
                                    Vendors.Add(vendorChosen);
                                }
                            }
                        }
                        xmlReader.Read();
                    }
                }
            }
        }

        /// <summary>
        /// Works on the second combo box's selected key and value: the key names the type to delete
        /// and the value is shown in the confirmation. The option is removed locally instead of
        /// reloading; with nothing selected a message is shown instead.
        /// </summary>
        private void DeleteTypeButton_Click(object sender, RoutedEventArgs e)
        {
            if (productTypeComboBox2.SelectedSuppliedValue != null)
            {
                if (System.Windows.MessageBox.Show("Are you sure you want to remove \"" + productTypeComboBox2.SelectedSuppliedValue.Value + "\"?",
                    "Verify", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    NameValueCollection parameters = new NameValueCollection();
                    parameters.Add("delete_me", productTypeComboBox2.SelectedSuppliedValue.Key);
                    Globals.uploadDataRaw(false, "stats/add_accessory_type2.php", parameters);
                    productTypeComboBox2.RemoveDropdownOption(productTypeComboBox2.SelectedSuppliedValue);
                    productTypeComboBox2.SelectedSuppliedValue = null;
                }
            }
            else
            {
                System.Windows.MessageBox.Show("You must have a product selected in order to delete it");
            }
        }

    }
}
