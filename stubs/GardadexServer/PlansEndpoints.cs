// Stand-in endpoints of the store server for the Plans part: the plan and addon tree, product types,
// inventory receiving and the master dealer's invitations and relationships.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Xml;

namespace GardadexServer
{
    /// <summary>
    /// Registers one delegate per client path on the server, and each delegate reads or changes the
    /// shared XML seed in server.Data and returns a reply string. The listing routes call
    /// AppendCarriers first and keep only folders, plans and addons whose carrier id is among the
    /// active carriers it returns. The deactivate routes set active to "false" and keep the node,
    /// which Active then treats as hidden, while delete requests and cancelled relationships remove
    /// the node through Remove. New products, vendors, receiving sessions and inventory units get
    /// their id from NewElement as the highest sibling id plus one. Commissions, vendors, receiving
    /// sessions, invitations and relationships live under the plans_and_inventory element that
    /// Section returns.
    /// </summary>
    public class PlansEndpoints
    {
        public static void Register(GardadexServer server)
        {
            #region Plans and addons

            // The months in which something was sold, newest first.
            server.Route("stats/PlansAndAddons/load_month_year.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                SortedList months = new SortedList();
                foreach (XmlElement sale in server.Data.SelectNodes("/seed/sales/sale"))
                {
                    DateTime date = DateTime.Parse(sale.GetAttribute("date"), CultureInfo.InvariantCulture);
                    months[date.ToString("yyyy-MM")] = date.ToString("MMMM yyyy", CultureInfo.InvariantCulture);
                }
                StringBuilder reply = new StringBuilder("<month_years>");
                for (int i = months.Count - 1; i >= 0; i--)
                {
                    reply.Append("<month_year value=\"" + months.GetKey(i) + "\" text=\"" + months.GetByIndex(i) + "\"/>");
                }
                return reply.Append("</month_years>").ToString();
            });

            // Carriers, then every folder, then the plans (only those sold in month_year when it is sent).
            server.Route("stats/PlansAndAddons/load_plans.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                StringBuilder reply = new StringBuilder("<plans>");
                Hashtable carrierIds = AppendCarriers(server, reply);
                foreach (XmlElement folder in server.Data.SelectNodes("/seed/plan_types/plan_type | /seed/plans_and_inventory/plan_type"))
                {
                    string carrierId = folder.GetAttribute("carrier_id");
                    if (Active(folder) && (carrierId.Length == 0 || carrierIds.ContainsKey(carrierId)))
                    {
                        reply.Append("<plan_type" + (carrierId.Length > 0 ? " carrier_id=\"" + carrierId + "\"" : "")
                            + " plan_type_name=\"" + GardadexServer.SecurityElement(folder.GetAttribute("name"))
                            + "\" plan_type_id=\"" + folder.GetAttribute("id") + "\" root_plan_type_id=\"" + folder.GetAttribute("root_plan_type_id")
                            + "\" locked=\"" + Value(folder, "locked", "false") + "\"/>");
                    }
                }
                Hashtable sold = null;
                if (form["month_year"] != null)
                {
                    sold = new Hashtable();
                    foreach (XmlElement item in server.Data.SelectNodes("/seed/sales/sale[starts-with(@date, " + GardadexServer.Quote(form["month_year"]) + ")]/item"))
                    {
                        sold[item.GetAttribute("plan_id")] = true;
                    }
                }
                foreach (XmlElement plan in server.Data.SelectNodes("/seed/plans/plan"))
                {
                    if (Active(plan) && carrierIds.ContainsKey(plan.GetAttribute("carrier_id")) && (sold == null || sold.ContainsKey(plan.GetAttribute("id"))))
                    {
                        reply.Append("<plan plan_name=\"" + GardadexServer.SecurityElement(plan.GetAttribute("name")) + "\" plan_cost=\"" + plan.GetAttribute("cost")
                            + "\" carrier_id=\"" + plan.GetAttribute("carrier_id") + "\" plan_sub_type_id=\"" + plan.GetAttribute("plan_type_id")
                            + "\" plan_id=\"" + plan.GetAttribute("id") + "\"/>");
                    }
                }
                return reply.Append("</plans>").ToString();
            });

            // Carriers, then each addon followed by its commission rows.
            server.Route("stats/PlansAndAddons/load_addons.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                StringBuilder reply = new StringBuilder("<addons>");
                Hashtable carrierIds = AppendCarriers(server, reply);
                foreach (XmlElement addon in server.Data.SelectNodes("/seed/addons/addon"))
                {
                    if (Active(addon) && carrierIds.ContainsKey(addon.GetAttribute("carrier_id")))
                    {
                        reply.Append("<addon carrier_id=\"" + addon.GetAttribute("carrier_id") + "\" addon_name=\"" + GardadexServer.SecurityElement(addon.GetAttribute("name"))
                            + "\" addon_id=\"" + addon.GetAttribute("id") + "\"/>");
                        foreach (XmlElement commission in Section(server).SelectNodes("addon_commission[@addon_id=" + GardadexServer.Quote(addon.GetAttribute("id")) + "]"))
                        {
                            reply.Append("<plan_commission plan_commission=\"" + commission.GetAttribute("commission") + "\" guaranteed=\"" + commission.GetAttribute("guaranteed")
                                + "\" description=\"" + GardadexServer.SecurityElement(commission.GetAttribute("description"))
                                + "\" commission_start_date=\"" + commission.GetAttribute("start_date") + "\" commission_end_date=\"" + commission.GetAttribute("end_date")
                                + "\" plan_commission_reference_id=\"" + addon.GetAttribute("id") + "\" plan_commission_id=\"" + commission.GetAttribute("id")
                                + "\" plan_commission_type=\"addon\"/>");
                        }
                    }
                }
                return reply.Append("</addons>").ToString();
            });

            server.Route("stats/PlansAndAddons/deactivate_carrier.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                return Deactivate(server.Data.SelectSingleNode("/seed/carriers/carrier[@id=" + GardadexServer.Quote(form["carrier_id"] + "") + "]"));
            });
            server.Route("stats/PlansAndAddons/deactivate_addon.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                return Deactivate(server.Data.SelectSingleNode("/seed/addons/addon[@id=" + GardadexServer.Quote(form["addon_id"] + "") + "]"));
            });
            server.Route("stats/PlansAndAddons/deactivate_plan_type.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                string id = GardadexServer.Quote(form["plan_type_id"] + "");
                XmlNode folder = server.Data.SelectSingleNode("/seed/plan_types/plan_type[@id=" + id + "]");
                return Deactivate(folder != null ? folder : Section(server).SelectSingleNode("plan_type[@id=" + id + "]"));
            });
            server.Route("stats/PlansAndAddons/deactivate_plan.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                return Deactivate(server.Data.SelectSingleNode("/seed/plans/plan[@id=" + GardadexServer.Quote(form["plan_id"] + "") + "]"));
            });

            #endregion

            #region Product types

            // Names and barcodes go out in Base64; the error text too.
            server.Route("stats/get_product_info.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement product = Product(server, form["product_id"]);
                if (product == null)
                {
                    return "<error>" + GardadexServer.ToBase64("There is no product " + form["product_id"] + ".") + "</error>";
                }
                return "<product><product_information type=\"" + ClientType(product) + "\" reorder_cost=\"" + product.GetAttribute("cost")
                    + "\" sub_type=\"" + GardadexServer.SecurityElement(product.GetAttribute("sub_type")) + "\" taxed=\"" + Value(product, "taxed", "true")
                    + "\" product_name=\"" + GardadexServer.ToBase64(product.GetAttribute("name")) + "\" default_price=\"" + product.GetAttribute("price")
                    + "\" minimum_price=\"" + product.GetAttribute("min_price") + "\" upc=\"" + GardadexServer.ToBase64(product.GetAttribute("upc"))
                    + "\" commissioned=\"" + Value(product, "commissioned", "true") + "\" exclude_from_gp=\"" + Value(product, "exclude_from_gp", "false")
                    + "\" display_inventory=\"" + Value(product, "display_inventory", "true")
                    + "\" employee_commission_percent=\"" + Value(product, "employee_commission_percent", "0")
                    + "\" employee_commission_dollars=\"" + Value(product, "employee_commission_dollars", "0")
                    + "\" employee_commission_percent_net=\"" + Value(product, "employee_commission_percent_net", "false") + "\"/></product>";
            });

            // Plain-text replies: empty when saved, else the error.
            server.Route("stats/add_phone_type2.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                return SaveProductType(server, form, "phone");
            });
            server.Route("stats/add_accessory_type2.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                return SaveProductType(server, form, form["type"] == "serialize" ? "serialized" : "accessory");
            });

            #endregion

            #region Inventory receiving

            // Carriers, product types, the receiving session (a new one unless session_id is sent) and vendors.
            server.Route("stats/on_load_add_inventory.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement session = form["session_id"] == null ? null : (XmlElement)Section(server).SelectSingleNode("inventory_session[@id=" + GardadexServer.Quote(form["session_id"]) + "]");
                if (session == null)
                {
                    session = NewElement(Section(server), "inventory_session");
                    session.SetAttribute("employee_id", server.EmployeeForToken(query["token"]).GetAttribute("id"));
                }
                StringBuilder reply = new StringBuilder("<inventory>");
                foreach (XmlElement carrier in server.Data.SelectNodes("/seed/carriers/carrier"))
                {
                    reply.Append("<carrier id=\"" + carrier.GetAttribute("id") + "\" name=\"" + GardadexServer.ToBase64(carrier.GetAttribute("name")) + "\"/>");
                }
                foreach (XmlElement product in server.Data.SelectNodes("/seed/products/product"))
                {
                    reply.Append("<product product_id=\"" + product.GetAttribute("id") + "\" name=\"" + GardadexServer.ToBase64(product.GetAttribute("name"))
                        + "\" type=\"" + ClientType(product) + "\" upc=\"" + GardadexServer.ToBase64(product.GetAttribute("upc"))
                        + "\" upc2=\"" + GardadexServer.ToBase64(product.GetAttribute("upc2")) + "\""
                        + (product.GetAttribute("carrier_id").Length > 0 ? " carrier_id=\"" + product.GetAttribute("carrier_id") + "\"" : "") + "/>");
                }
                reply.Append("<session id=\"" + session.GetAttribute("id") + "\"/>");
                foreach (XmlElement vendor in Section(server).SelectNodes("vendor"))
                {
                    reply.Append("<vendor name=\"" + GardadexServer.SecurityElement(vendor.GetAttribute("name")) + "\" id=\"" + vendor.GetAttribute("id") + "\"/>");
                }
                return reply.Append("</inventory>").ToString();
            });

            // Sets the session's vendor and invoice; a vendor sent without vendor_id is added (or found by name).
            server.Route("stats/inventory_session_update.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement session = (XmlElement)Section(server).SelectSingleNode("inventory_session[@id=" + GardadexServer.Quote(form["session_id"] + "") + "]");
                if (session == null)
                {
                    return GardadexServer.Error("There is no receiving session " + form["session_id"] + ".");
                }
                XmlElement vendor = null;
                foreach (XmlElement known in Section(server).SelectNodes("vendor"))
                {
                    if (form["vendor_id"] != null ? known.GetAttribute("id") == form["vendor_id"] : string.Compare(known.GetAttribute("name"), form["vendor_name"], true) == 0)
                    {
                        vendor = known;
                    }
                }
                if (vendor == null)
                {
                    vendor = NewElement(Section(server), "vendor");
                    vendor.SetAttribute("name", form["vendor_name"]);
                }
                session.SetAttribute("vendor_id", vendor.GetAttribute("id"));
                session.SetAttribute("invoice_number", form["invoice_number"]);
                return "<result><vendor name=\"" + GardadexServer.SecurityElement(vendor.GetAttribute("name")) + "\" id=\"" + vendor.GetAttribute("id") + "\"/></result>";
            });

            // Receives (or, with phone_inventory_id, changes) one phone or serialized unit; delete_product removes it.
            server.Route("stats/add_phone_inventory2.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement unit = form["phone_inventory_id"] == null ? null : (XmlElement)server.Data.SelectSingleNode("/seed/inventory/unit[@id=" + GardadexServer.Quote(form["phone_inventory_id"]) + "]");
                if (form["delete_product"] == "true")
                {
                    return Remove(unit);
                }
                XmlElement product = Product(server, form["product_id"]);
                string esn = (form["esn"] + "").Trim();
                if (product == null || product.GetAttribute("type") == "accessory")
                {
                    return "<result><error>" + GardadexServer.ToBase64("There is no phone or serialized product " + form["product_id"] + ".") + "</error></result>";
                }
                if (esn.Length == 0)
                {
                    return "<result><error>" + GardadexServer.ToBase64("The ESN or serial number is required.") + "</error></result>";
                }
                foreach (XmlElement other in server.Data.SelectNodes("/seed/inventory/unit"))
                {
                    if (other != unit && (other.GetAttribute("esn") == esn || other.GetAttribute("serial_no") == esn))
                    {
                        return "<result><error>" + GardadexServer.ToBase64(esn + " is already in inventory.") + "</error></result>";
                    }
                }
                if (unit == null)
                {
                    unit = NewElement((XmlElement)server.Data.SelectSingleNode("/seed/inventory"), "unit");
                    unit.SetAttribute("sold", "false");
                }
                bool phone = product.GetAttribute("type") == "phone";
                unit.SetAttribute("product_id", product.GetAttribute("id"));
                unit.SetAttribute("esn", phone ? esn : "");
                unit.SetAttribute("sim", phone ? form["sim"] + "" : "");
                unit.SetAttribute("serial_no", phone ? "" : esn);
                unit.SetAttribute("kit_number", form["kit_number"] + "");
                unit.SetAttribute("purchase_price", form["purchase_price"] + "");
                unit.SetAttribute("session_id", form["session_id"] + "");
                return "<result><phone_inventory_id value=\"" + unit.GetAttribute("id") + "\"/></result>";
            });

            // Adds quantity of an accessory to stock; delete_product takes it back out.
            server.Route("stats/add_accessory_inventory2.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement product = Product(server, form["product_id"]);
                int quantity;
                if (product == null || !int.TryParse(form["quantity"], out quantity) || quantity <= 0)
                {
                    return "<result><error>" + GardadexServer.ToBase64("Give an accessory and a quantity above 0.") + "</error></result>";
                }
                XmlElement unit = (XmlElement)server.Data.SelectSingleNode("/seed/inventory/unit[@product_id=" + GardadexServer.Quote(product.GetAttribute("id")) + " and @quantity]");
                if (unit == null)
                {
                    unit = NewElement((XmlElement)server.Data.SelectSingleNode("/seed/inventory"), "unit");
                    unit.SetAttribute("product_id", product.GetAttribute("id"));
                    unit.SetAttribute("quantity", "0");
                    unit.SetAttribute("sold", "false");
                }
                int stock = Convert.ToInt32(unit.GetAttribute("quantity")) + (form["delete_product"] == "true" ? -quantity : quantity);
                unit.SetAttribute("quantity", Math.Max(stock, 0).ToString());
                return "<result/>";
            });

            #endregion

            #region Master and sub-dealers

            // Accepting makes this store a sub-dealer of the inviting master for the given carrier.
            server.Route("stats/master_sub_dealers/answer_invitation.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement invitation = (XmlElement)Section(server).SelectSingleNode("invitation[@id=" + GardadexServer.Quote(form["invite_id"] + "") + " and @status='pending']");
                if (invitation == null)
                {
                    return GardadexServer.Error("There is no open invitation " + form["invite_id"] + ".");
                }
                invitation.SetAttribute("status", form["accept"] == "true" ? "accepted" : "declined");
                if (form["accept"] == "true")
                {
                    XmlElement relationship = server.Data.CreateElement("relationship");
                    relationship.SetAttribute("master_dealer_server_id", invitation.GetAttribute("master_server_id"));
                    relationship.SetAttribute("carrier_id", form["subdealer_carrier_id"] + "");
                    relationship.SetAttribute("subdealer_server_id", server.Data.SelectSingleNode("/seed/store/@id").Value);
                    Section(server).AppendChild(relationship);
                }
                return "<result/>";
            });

            server.Route("stats/master_sub_dealers/cancel_relationship.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlNode relationship = Section(server).SelectSingleNode("relationship[@master_dealer_server_id=" + GardadexServer.Quote(form["master_dealer_server_id"] + "")
                    + " and @carrier_id=" + GardadexServer.Quote(form["carrier_id"] + "") + " and @subdealer_server_id=" + GardadexServer.Quote(form["subdealer_server_id"] + "") + "]");
                return Remove(relationship);
            });

            #endregion
        }

        /// <summary>
        /// This part's own section of the seed (the <plans> element that holds no plan).
        /// </summary>
        private static XmlElement Section(GardadexServer server)
        {
            return (XmlElement)server.Data.SelectSingleNode("/seed/plans_and_inventory");
        }

        private static bool Active(XmlElement element)
        {
            return element.GetAttribute("active") != "false";
        }

        private static string Value(XmlElement element, string name, string whenMissing)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : whenMissing;
        }

        /// <summary>
        /// Adds a child element with the next free id.
        /// </summary>
        private static XmlElement NewElement(XmlElement parent, string name)
        {
            int id = 0;
            foreach (XmlElement other in parent.SelectNodes(name))
            {
                id = Math.Max(id, Convert.ToInt32(other.GetAttribute("id")));
            }
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.SetAttribute("id", (id + 1).ToString());
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// Marks an item inactive; the reply when it does not exist is an error.
        /// </summary>
        private static string Deactivate(XmlNode node)
        {
            if (node == null)
            {
                return GardadexServer.Error("Nothing to remove.");
            }
            ((XmlElement)node).SetAttribute("active", "false");
            return "<result/>";
        }

        /// <summary>
        /// Removes an item; the reply when it does not exist is an error.
        /// </summary>
        private static string Remove(XmlNode node)
        {
            if (node == null)
            {
                return GardadexServer.Error("Nothing to remove.");
            }
            node.ParentNode.RemoveChild(node);
            return "<result/>";
        }

        /// <summary>
        /// Writes the active carriers; returns their ids.
        /// </summary>
        private static Hashtable AppendCarriers(GardadexServer server, StringBuilder reply)
        {
            Hashtable carrierIds = new Hashtable();
            foreach (XmlElement carrier in server.Data.SelectNodes("/seed/carriers/carrier"))
            {
                if (Active(carrier))
                {
                    carrierIds[carrier.GetAttribute("id")] = true;
                    reply.Append("<carrier carrier_id=\"" + carrier.GetAttribute("id") + "\" carrier_name=\"" + GardadexServer.SecurityElement(carrier.GetAttribute("name"))
                        + "\" locked=\"" + Value(carrier, "locked", "false") + "\" allow_direct_fulfillment=\"" + Value(carrier, "allow_direct_fulfillment", "false") + "\"/>");
                }
            }
            return carrierIds;
        }

        private static XmlElement Product(GardadexServer server, string id)
        {
            return (XmlElement)server.Data.SelectSingleNode("/seed/products/product[@id=" + GardadexServer.Quote(id + "") + "]");
        }

        /// <summary>
        /// The client's name for a product's type: phone, serialize or accessory.
        /// </summary>
        private static string ClientType(XmlElement product)
        {
            return product.GetAttribute("type") == "serialized" ? "serialize" : product.GetAttribute("type");
        }

        /// <summary>
        /// Adds a product type, changes the one named by product_id, or removes the one named by delete_me.
        /// </summary>
        private static string SaveProductType(GardadexServer server, NameValueCollection form, string type)
        {
            if (form["delete_me"] != null)
            {
                return Remove(Product(server, form["delete_me"])) == "<result/>" ? "" : "There is no product " + form["delete_me"] + ".";
            }
            if ((form["product_name"] + "").Trim().Length == 0)
            {
                return "Product Name is a required field";
            }
            if (type == "phone" && server.Data.SelectSingleNode("/seed/carriers/carrier[@id=" + GardadexServer.Quote(form["carrier_id"] + "") + "]") == null)
            {
                return "Carrier is required";
            }
            XmlElement product = form["product_id"] == null ? NewElement((XmlElement)server.Data.SelectSingleNode("/seed/products"), "product") : Product(server, form["product_id"]);
            if (product == null)
            {
                return "There is no product " + form["product_id"] + ".";
            }
            product.SetAttribute("type", type);
            product.SetAttribute("name", form["product_name"]);
            product.SetAttribute("upc", form["upc"] + "");
            if (!product.HasAttribute("upc2"))
            {
                product.SetAttribute("upc2", "");
            }
            product.SetAttribute("price", form["suggested_price"]);
            product.SetAttribute("min_price", form["minimum_price"]);
            product.SetAttribute("cost", form["reorder_cost"]);
            product.SetAttribute("taxed", form["taxed"]);
            product.SetAttribute("carrier_id", type == "phone" ? form["carrier_id"] : "");
            product.SetAttribute("display_inventory", form["display_inventory"]);
            product.SetAttribute("employee_commission_percent", form["employee_commission_percent"]);
            product.SetAttribute("employee_commission_dollars", form["employee_commission_dollars"]);
            product.SetAttribute("employee_commission_percent_net", form["employee_commission_percent_net"]);
            if (type != "phone")
            {
                product.SetAttribute("commissioned", form["commissioned"]);
                product.SetAttribute("exclude_from_gp", form["exclude_from_gp"]);
                product.SetAttribute("sub_type", form["sub_type"] + "");
            }
            return "";
        }
    }
}
