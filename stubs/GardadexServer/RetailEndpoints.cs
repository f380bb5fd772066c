// Stand-in endpoints of the store server for the Retail part: the retail tab's settings, product
// lookup, plans, add-ons, customers, returnable items, direct fulfillment and external products.
// Replies take the shapes the client's readers need: Base64 of ASCII
// for names where the reader decodes them, prices in cents for products, self-closing elements
// where the reader reads attributes only.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Xml;

namespace GardadexServer
{
    /// <summary>
    /// Registers the retail tab's delegates on the server; they read carriers, products, plans,
    /// inventory units, sales and customers from the shared XML seed in server.Data and mostly
    /// return XML built by string concatenation. lookup_product.php checks a barcode in a fixed
    /// order: an empty barcode is an error, then an inventory unit by ESN, SIM or serial number,
    /// then a bundle UPC, then an external product UPC, then a sale id, and finally a product UPC
    /// or second UPC. Customer save and customer lookup use the same CustomerFields list. Lookup
    /// sends the SSN as "--" plus its last four digits, and save leaves a stored SSN unchanged when
    /// the value it receives starts with "--". New customer ids come from NextId as the highest
    /// existing id plus one.
    /// </summary>
    public class RetailEndpoints
    {
        public static void Register(GardadexServer server)
        {
            server.Route("retail/onload.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement settings = (XmlElement)server.Data.SelectSingleNode("/seed/retail/settings");
                StringBuilder reply = new StringBuilder("<onload>");
                reply.Append("<tax percent=\"" + settings.GetAttribute("tax_percent") + "\"/>");
                reply.Append("<scan_id>" + settings.GetAttribute("scan_id") + "</scan_id>");
                reply.Append("<external_products show=\"" + settings.GetAttribute("external_products") + "\"/>");
                reply.Append("<direct_fulfillment show=\"" + settings.GetAttribute("direct_fulfillment") + "\"/>");
                reply.Append("<use_checklist value=\"" + settings.GetAttribute("use_checklist") + "\"/>");
                reply.Append("<allow_no_activation value=\"" + settings.GetAttribute("allow_no_activation") + "\"/>");
                reply.Append("<require_account_type_selection value=\"" + settings.GetAttribute("require_account_type_selection") + "\"/>");
                foreach (XmlElement element in server.Data.SelectNodes("/seed/retail/integration|/seed/retail/authorize_net_credentials"))
                {
                    reply.Append(element.OuterXml);
                }
                return reply.Append("</onload>").ToString();
            });

            server.Route("retail/lookup_product.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                string barcode = (form["barcode"] == null ? "" : form["barcode"]).Trim();
                StringBuilder reply = new StringBuilder("<items>");
                if (form["product_search"] == "True")
                {
                    foreach (XmlElement product in server.Data.SelectNodes("/seed/products/product"))
                    {
                        if (product.GetAttribute("name").ToLower().IndexOf(barcode.ToLower()) >= 0)
                        {
                            AppendProduct(server, reply, product, null, "");
                        }
                    }
                    if (reply.Length == "<items>".Length)
                    {
                        return "<items>" + LookupError("No product's name contains " + barcode + ".") + "</items>";
                    }
                    return reply.Append("</items>").ToString();
                }
                XmlElement unit = (XmlElement)server.Data.SelectSingleNode("/seed/inventory/unit[@esn=" + GardadexServer.Quote(barcode)
                    + " or @sim=" + GardadexServer.Quote(barcode) + " or @serial_no=" + GardadexServer.Quote(barcode) + "]");
                XmlElement bundle = (XmlElement)server.Data.SelectSingleNode("/seed/retail/bundle[@upc=" + GardadexServer.Quote(barcode) + "]");
                XmlElement external = (XmlElement)server.Data.SelectSingleNode("/seed/retail/external_product[@upc=" + GardadexServer.Quote(barcode) + "]");
                if (barcode.Length == 0)
                {
                    return "<items>" + LookupError("Please enter a barcode.") + "</items>";
                }
                else if (unit != null)
                {
                    if (unit.GetAttribute("sold") == "true")
                    {
                        return "<items>" + LookupError("Unit " + barcode + " is already sold.") + "</items>";
                    }
                    AppendProduct(server, reply, ProductById(server, unit.GetAttribute("product_id")), unit, "");
                }
                else if (bundle != null)
                {
                    foreach (XmlElement item in bundle.SelectNodes("bundle_item"))
                    {
                        AppendProduct(server, reply, ProductById(server, item.GetAttribute("product_id")), null, bundle.GetAttribute("name"));
                    }
                }
                else if (external != null)
                {
                    AppendExternalProduct(reply, external);
                }
                else if (server.Data.SelectSingleNode("/seed/sales/sale[@id=" + GardadexServer.Quote(barcode) + "]") != null)
                {
                    reply.Append("<returnitem><transaction_id>" + barcode + "</transaction_id></returnitem>");
                }
                else
                {
                    XmlElement product = (XmlElement)server.Data.SelectSingleNode("/seed/products/product[@upc=" + GardadexServer.Quote(barcode)
                        + " or (@upc2!='' and @upc2=" + GardadexServer.Quote(barcode) + ")]");
                    if (product == null)
                    {
                        return "<items>" + LookupError("No product or sale matches " + barcode + ".") + "</items>";
                    }
                    AppendProduct(server, reply, product, null, "");
                }
                return reply.Append("</items>").ToString();
            });

            server.Route("retail/get_plans.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                string carrier = form["carrier_id"] == null ? "" : " and @carrier_id=" + GardadexServer.Quote(form["carrier_id"]);
                StringBuilder reply = new StringBuilder("<plans>");
                foreach (XmlElement plan in server.Data.SelectNodes("/seed/plans/plan[@active='true'" + carrier + "]"))
                {
                    XmlElement planType = (XmlElement)server.Data.SelectSingleNode("/seed/plan_types/plan_type[@id=" + GardadexServer.Quote(plan.GetAttribute("plan_type_id")) + "]");
                    reply.Append("<plan><plan_id>" + plan.GetAttribute("id") + "</plan_id>");
                    reply.Append("<plan_name>" + Ascii64(plan.GetAttribute("name")) + "</plan_name>");
                    reply.Append("<description>" + Ascii64(plan.GetAttribute("description")) + "</description>");
                    reply.Append("<points>" + plan.GetAttribute("points") + "</points>");
                    reply.Append("<carrier_id>" + plan.GetAttribute("carrier_id") + "</carrier_id>");
                    reply.Append("<plan_type>" + GardadexServer.SecurityElement(planType == null ? "" : planType.GetAttribute("name")) + "</plan_type></plan>");
                }
                carrier = form["carrier_id"] == null ? "" : "[@carrier_id=" + GardadexServer.Quote(form["carrier_id"]) + "]";
                foreach (XmlElement field in server.Data.SelectNodes("/seed/retail/dynamic_field" + carrier))
                {
                    reply.Append("<dynamic_field field_type=\"" + field.GetAttribute("field_type") + "\" id=\"" + field.GetAttribute("id")
                        + "\" name=\"" + GardadexServer.SecurityElement(field.GetAttribute("name")) + "\" required=\"" + field.GetAttribute("required")
                        + "\" carrier_id=\"" + field.GetAttribute("carrier_id") + "\">");
                    foreach (XmlElement answer in field.SelectNodes("answer"))
                    {
                        reply.Append("<dynamic_field_answer text=\"" + GardadexServer.SecurityElement(answer.GetAttribute("text")) + "\"/>");
                    }
                    reply.Append("</dynamic_field>");
                }
                return reply.Append("</plans>").ToString();
            });

            server.Route("retail/get_addons.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                StringBuilder reply = new StringBuilder("<addons>");
                foreach (XmlElement addon in server.Data.SelectNodes("/seed/addons/addon[@active='true' and @carrier_id=" + GardadexServer.Quote(form["carrier_id"] == null ? "" : form["carrier_id"]) + "]"))
                {
                    reply.Append("<addon id=\"" + addon.GetAttribute("id") + "\">" + Ascii64(addon.GetAttribute("name")) + "</addon>");
                }
                return reply.Append("</addons>").ToString();
            });

            // Saves the customer (customer_id 0 adds one) and answers its id. An SSN sent as
            // "--" and the last four, as the customer form shows a stored one, keeps the stored SSN.
            server.Route("retail/customer_data_save.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                if (form["first_name"] == null || form["first_name"].Trim().Length == 0 || form["last_name"] == null || form["last_name"].Trim().Length == 0)
                {
                    return GardadexServer.Error("A customer needs a first and a last name.");
                }
                XmlElement customers = (XmlElement)server.Data.SelectSingleNode("/seed/customers");
                XmlElement customer = (XmlElement)customers.SelectSingleNode("customer[@id=" + GardadexServer.Quote(form["customer_id"] == null ? "0" : form["customer_id"]) + "]");
                if (customer == null)
                {
                    if (form["customer_id"] != "0")
                    {
                        return GardadexServer.Error("No customer " + form["customer_id"] + ".");
                    }
                    customer = server.Data.CreateElement("customer");
                    customer.SetAttribute("id", NextId(customers, "customer", "id").ToString());
                    customers.AppendChild(customer);
                }
                foreach (string name in CustomerFields)
                {
                    customer.SetAttribute(name, form[name] == null ? "" : form[name]);
                }
                string ssn = Encoding.ASCII.GetString(Convert.FromBase64String(form["ssn"] == null ? "" : form["ssn"]));
                if (!ssn.StartsWith("--"))
                {
                    customer.SetAttribute("ssn", ssn);
                }
                return customer.GetAttribute("id");
            });

            // Customers whose last name, "first last" name or phone number contains the search.
            server.Route("retail/customer_lookup.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                string search = (form["search"] == null ? "" : form["search"]).Trim().ToLower();
                string digits = Digits(search);
                StringBuilder reply = new StringBuilder("<customers>");
                foreach (XmlElement customer in server.Data.SelectNodes("/seed/customers/customer"))
                {
                    string name = (customer.GetAttribute("first_name") + " " + customer.GetAttribute("last_name")).ToLower();
                    bool phone = digits.Length >= 4 && (Digits(customer.GetAttribute("home_phone")).IndexOf(digits) >= 0 || Digits(customer.GetAttribute("business_phone")).IndexOf(digits) >= 0);
                    if (search.Length == 0 || !(name.IndexOf(search) >= 0 || phone))
                    {
                        continue;
                    }
                    reply.Append("<customer customer_id=\"" + customer.GetAttribute("id") + "\"");
                    foreach (string field in CustomerFields)
                    {
                        reply.Append(" " + field + "=\"" + GardadexServer.SecurityElement(customer.GetAttribute(field)) + "\"");
                    }
                    string ssn = customer.GetAttribute("ssn");
                    reply.Append(" ssn=\"" + Ascii64(ssn.Length >= 4 ? "--" + ssn.Substring(ssn.Length - 4) : "") + "\"/>");
                }
                return reply.Append("</customers>").ToString();
            });

            // The items of an earlier sale not yet returned.
            server.Route("retail/get_unreturned.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement sale = (XmlElement)server.Data.SelectSingleNode("/seed/sales/sale[@id=" + GardadexServer.Quote(form["transaction_id"] == null ? "" : form["transaction_id"]) + "]");
                StringBuilder reply = new StringBuilder("<return_items>");
                if (sale == null)
                {
                    return reply.Append("</return_items>").ToString();
                }
                decimal taxRate = Decimal.Parse(sale.GetAttribute("tax_rate"), CultureInfo.InvariantCulture);
                foreach (XmlElement item in sale.SelectNodes("item[@returned!='true']"))
                {
                    decimal price = Decimal.Parse(item.GetAttribute("price"), CultureInfo.InvariantCulture);
                    if (price <= 0)
                    {
                        continue;
                    }
                    bool taxed = item.GetAttribute("taxed") == "true";
                    reply.Append("<return_item transaction_id=\"" + sale.GetAttribute("id") + "\" tax=\"" + (taxed ? Math.Round(price * taxRate, 2) : 0m).ToString(CultureInfo.InvariantCulture)
                        + "\" item_number=\"" + item.GetAttribute("item_number") + "\" product_id=\"" + item.GetAttribute("product_id")
                        + "\" product_name=\"" + Ascii64(item.GetAttribute("name")) + "\" sim=\"" + Ascii64(item.GetAttribute("sim"))
                        + "\" esn_imei=\"" + Ascii64(item.GetAttribute("esn")) + "\" price=\"" + item.GetAttribute("price")
                        + "\" taxed=\"" + taxed.ToString().ToLower() + "\" carrier_id=\"" + (item.GetAttribute("carrier_id") == "" ? "0" : item.GetAttribute("carrier_id"))
                        + "\" type=\"" + item.GetAttribute("type") + "\"/>");
                }
                return reply.Append("</return_items>").ToString();
            });

            // The carriers that ship items to customers.
            server.Route("retail/direct_fulfillment.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                StringBuilder reply = new StringBuilder("<carriers>");
                foreach (XmlElement carrier in server.Data.SelectNodes("/seed/carriers/carrier"))
                {
                    if (server.Data.SelectSingleNode("/seed/products/product[@direct_fulfillment='true' and @carrier_id=" + GardadexServer.Quote(carrier.GetAttribute("id")) + "]") != null)
                    {
                        reply.Append("<carrier id=\"" + carrier.GetAttribute("id") + "\">" + Ascii64(carrier.GetAttribute("name")) + "</carrier>");
                    }
                }
                return reply.Append("</carriers>").ToString();
            });

            server.Route("retail/direct_fulfillment_products.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                StringBuilder reply = new StringBuilder("<items>");
                foreach (XmlElement product in server.Data.SelectNodes("/seed/products/product[@direct_fulfillment='true' and @carrier_id="
                    + GardadexServer.Quote(form["carrier_id"] == null ? "" : form["carrier_id"]) + "]"))
                {
                    AppendProduct(server, reply, product, null, "");
                }
                return reply.Append("</items>").ToString();
            });

            server.Route("retail/external_products.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                StringBuilder reply = new StringBuilder("<items>");
                foreach (XmlElement external in server.Data.SelectNodes("/seed/retail/external_product"))
                {
                    AppendExternalProduct(reply, external);
                }
                return reply.Append("</items>").ToString();
            });
        }

        /// <summary>
        /// The customer attributes, named as customer_data_save.php's fields.
        /// </summary>
        private static string[] CustomerFields = new string[] { "first_name", "middle_initial", "last_name", "email_address", "employer",
            "home_phone", "business_phone", "street_address", "street_address2", "city", "state", "zip_code", "date_of_birth",
            "id_type", "id_state", "id_number", "reference_type", "referral_id", "account_type" };

        private static string Ascii64(string text)
        {
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(text == null ? "" : text));
        }

        private static string LookupError(string message)
        {
            return "<error>" + Ascii64(message) + "</error>";
        }

        private static string Digits(string text)
        {
            StringBuilder digits = new StringBuilder();
            foreach (char c in text)
            {
                if (char.IsDigit(c))
                {
                    digits.Append(c);
                }
            }
            return digits.ToString();
        }

        private static string Cents(string price)
        {
            return Math.Round(Decimal.Parse(price == "" ? "0" : price, CultureInfo.InvariantCulture) * 100).ToString("0", CultureInfo.InvariantCulture);
        }

        public static int NextId(XmlElement parent, string element, string attribute)
        {
            int max = 0;
            foreach (XmlElement child in parent.SelectNodes(element))
            {
                max = Math.Max(max, Convert.ToInt32(child.GetAttribute(attribute)));
            }
            return max + 1;
        }

        private static XmlElement ProductById(GardadexServer server, string id)
        {
            return (XmlElement)server.Data.SelectSingleNode("/seed/products/product[@id=" + GardadexServer.Quote(id) + "]");
        }

        /// <summary>
        /// A product as lookup_product.php answers it: a phone, a serialized item or an accessory,
        /// with the unit's ESN, SIM or serial number when a unit was scanned.
        /// </summary>
        private static void AppendProduct(GardadexServer server, StringBuilder reply, XmlElement product, XmlElement unit, string bundleName)
        {
            string kind = product.GetAttribute("type") == "phone" ? "phoneitem" : product.GetAttribute("type") == "serialized" ? "serializeitem" : "accessoryitem";
            reply.Append("<" + kind + "><productid>" + product.GetAttribute("id") + "</productid>");
            reply.Append("<productname>" + Ascii64(product.GetAttribute("name")) + "</productname>");
            reply.Append("<defaultprice>" + Cents(product.GetAttribute("price")) + "</defaultprice>");
            reply.Append("<minimumprice>" + Cents(product.GetAttribute("min_price")) + "</minimumprice>");
            reply.Append("<taxed>" + product.GetAttribute("taxed") + "</taxed>");
            if (bundleName.Length > 0)
            {
                reply.Append("<IsBundle>true</IsBundle><bundle_name>" + GardadexServer.SecurityElement(bundleName) + "</bundle_name>");
            }
            if (kind == "phoneitem")
            {
                XmlElement carrier = (XmlElement)server.Data.SelectSingleNode("/seed/carriers/carrier[@id=" + GardadexServer.Quote(product.GetAttribute("carrier_id")) + "]");
                reply.Append("<carriername>" + Ascii64(carrier == null ? "" : carrier.GetAttribute("name")) + "</carriername>");
                reply.Append("<carrierid>" + (carrier == null ? "0" : carrier.GetAttribute("id")) + "</carrierid>");
                if (unit != null)
                {
                    reply.Append("<esn>" + unit.GetAttribute("esn") + "</esn><sim>" + unit.GetAttribute("sim") + "</sim>");
                    reply.Append("<phone_inventory_id>" + unit.GetAttribute("id") + "</phone_inventory_id>");
                }
            }
            else if (kind == "serializeitem" && unit != null)
            {
                reply.Append("<serial_no>" + GardadexServer.SecurityElement(unit.GetAttribute("serial_no")) + "</serial_no>");
                reply.Append("<serialize_inventory_id>" + unit.GetAttribute("id") + "</serialize_inventory_id>");
            }
            reply.Append("</" + kind + ">");
        }

        private static void AppendExternalProduct(StringBuilder reply, XmlElement external)
        {
            reply.Append("<accessoryitem><productid>" + external.GetAttribute("id") + "</productid>");
            reply.Append("<productname>" + Ascii64(external.GetAttribute("name")) + "</productname>");
            reply.Append("<defaultprice>" + Cents(external.GetAttribute("price")) + "</defaultprice>");
            reply.Append("<minimumprice>" + Cents(external.GetAttribute("price")) + "</minimumprice>");
            reply.Append("<taxed>" + external.GetAttribute("taxed") + "</taxed>");
            reply.Append("<foreign_provider>" + GardadexServer.SecurityElement(external.GetAttribute("provider")) + "</foreign_provider></accessoryitem>");
        }
    }
}
