// Stand-in endpoints of the store server for the Checkout part: the refundable payments of
// earlier sales, void results, the sale upload and a saved sale for its receipt. On its own path
// (authorize.net/gateway/transact.dll, no token) it also stands in for the Authorize.Net payment
// gateway: card-present requests (XML replies) and eCheck requests (':'-delimited replies). It
// approves a card that passes the Luhn check and has not expired and an eCheck whose routing
// number passes its checksum, declines all else, and keeps its transactions (in the <checkout>
// seed section) so VOID (before settlement) and CREDIT (after it) work by reference id.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Xml;

namespace GardadexServer
{
    public class CheckoutEndpoints
    {
        public static void Register(GardadexServer server)
        {
            // For each earlier sale named, the payments that still have money to give back.
            server.Route("retail/return_item_payments.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                StringBuilder reply = new StringBuilder("<payments>");
                ArrayList done = new ArrayList();
                for (int i = 0; form["return_item[" + i + "][transaction_id]"] != null; i++)
                {
                    string saleId = form["return_item[" + i + "][transaction_id]"];
                    XmlElement sale = (XmlElement)server.Data.SelectSingleNode("/seed/sales/sale[@id=" + GardadexServer.Quote(saleId) + "]");
                    if (sale == null || done.Contains(saleId))
                    {
                        continue;
                    }
                    done.Add(saleId);
                    bool pastSunset = DateTime.ParseExact(sale.GetAttribute("date"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) < DateTime.Now.AddDays(-90);
                    // Change handed back comes off the cash taken.
                    decimal change = 0m;
                    foreach (XmlElement payment in sale.SelectNodes("payment[@type='cash' and not(@refund_of!='')]"))
                    {
                        change -= Math.Min(Amount(payment), 0m);
                    }
                    foreach (XmlElement payment in sale.SelectNodes("payment"))
                    {
                        decimal available = Amount(payment) - Refunded(server, saleId, payment.GetAttribute("payment_id"));
                        if (payment.GetAttribute("type") == "cash" && change > 0)
                        {
                            decimal kept = Math.Min(change, available);
                            available -= kept;
                            change -= kept;
                        }
                        if (available <= 0)
                        {
                            continue;
                        }
                        string display = payment.GetAttribute("type") == "charge" ? "Card " + payment.GetAttribute("card_last4") : payment.GetAttribute("type");
                        reply.Append("<payments_available_for_refund amount_still_available=\"" + available.ToString(CultureInfo.InvariantCulture)
                            + "\" transaction_id=\"" + saleId + "\" payment_id=\"" + payment.GetAttribute("payment_id")
                            + "\" payment_type=\"" + payment.GetAttribute("type") + "\" ref_transaction_id=\"" + payment.GetAttribute("ref_transaction_id")
                            + "\" display_text=\"" + GardadexServer.SecurityElement(display) + "\" past_sunset=\"" + pastSunset.ToString().ToLower() + "\"/>");
                    }
                }
                return reply.Append("</payments>").ToString();
            });

            server.Route("retail/void_result_update.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement void_ = server.Data.CreateElement("void");
                void_.SetAttribute("ref_transaction_id", form["ref_transaction_id"]);
                void_.SetAttribute("void_succeeded", form["void_succeeded"]);
                void_.SetAttribute("date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                server.Data.SelectSingleNode("/seed/checkout").AppendChild(void_);
                return "";
            });

            // Stores the sale as a <sale> of <sales>, in the seed's shape, and answers its id. The
            // payments must cover the total to the cent. Returned items are marked returned on
            // their earlier sale, and sold units leave the inventory (resalable returns come back).
            server.Route("retail/upload_sale.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement employee = server.EmployeeForToken(query["token"]);
                XmlElement sales = (XmlElement)server.Data.SelectSingleNode("/seed/sales");
                XmlElement sale = server.Data.CreateElement("sale");
                sale.SetAttribute("id", RetailEndpoints.NextId(sales, "sale", "id").ToString());
                sale.SetAttribute("date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                sale.SetAttribute("employee_id", employee.GetAttribute("id"));
                sale.SetAttribute("location_id", employee.GetAttribute("location_id"));
                sale.SetAttribute("customer_id", form["customer_id"]);
                sale.SetAttribute("tax_rate", form["tax"]);
                sale.SetAttribute("comment", form["comment"] == null ? "" : form["comment"]);
                decimal taxRate = Decimal.Parse(form["tax"], CultureInfo.InvariantCulture);
                decimal subTotal = 0m;
                decimal taxedTotal = 0m;
                for (int i = 0; form["item[" + i + "][type]"] != null; i++)
                {
                    string prefix = "item[" + i + "]";
                    XmlElement item = server.Data.CreateElement("item");
                    item.SetAttribute("item_number", (i + 1).ToString());
                    item.SetAttribute("product_id", form[prefix + "[product_id]"]);
                    string type = form[prefix + "[type]"];
                    item.SetAttribute("type", type == "phone" ? "phone" : type == "serialize" ? "serialized" : type == "returnitem" ? form[prefix + "[return_type]"] : "accessory");
                    foreach (string name in new string[] { "name", "price", "esn", "sim", "carrier_id", "plan_id", "phone_number", "serial_no", "addons", "old_esn", "foreign_provider", "direct_fulfillment_carrier_id" })
                    {
                        item.SetAttribute(name, form[prefix + "[" + name + "]"] == null ? "" : form[prefix + "[" + name + "]"]);
                    }
                    item.SetAttribute("taxed", (form[prefix + "[taxed]"] == "True").ToString().ToLower());
                    item.SetAttribute("returned", "false");
                    foreach (string key in form.AllKeys)
                    {
                        if (key.StartsWith(prefix + "[field]["))
                        {
                            XmlElement field = server.Data.CreateElement("field");
                            field.SetAttribute("id", key.Substring((prefix + "[field][").Length).TrimEnd(']'));
                            field.SetAttribute("value", form[key]);
                            item.AppendChild(field);
                        }
                    }
                    if (type == "returnitem")
                    {
                        item.SetAttribute("return_of_sale", form[prefix + "[transaction_id]"]);
                        item.SetAttribute("return_of_item", form[prefix + "[item_number]"]);
                        item.SetAttribute("damaged", form[prefix + "[damaged]"].ToLower());
                        item.SetAttribute("exchange", form[prefix + "[exchange]"].ToLower());
                    }
                    decimal price = Decimal.Parse(item.GetAttribute("price"), CultureInfo.InvariantCulture);
                    subTotal += price;
                    taxedTotal += item.GetAttribute("taxed") == "true" ? price : 0m;
                    sale.AppendChild(item);
                }
                decimal paid = 0m;
                for (int j = 0; form["payment[" + j + "][type]"] != null; j++)
                {
                    string prefix = "payment[" + j + "]";
                    XmlElement payment = server.Data.CreateElement("payment");
                    payment.SetAttribute("payment_id", (j + 1).ToString());
                    payment.SetAttribute("type", PaymentType(form[prefix + "[type]"]));
                    foreach (string name in new string[] { "amount", "ref_transaction_id", "card_last4", "card_type", "auth_code", "check_number", "user_defined_type", "refund_of" })
                    {
                        payment.SetAttribute(name, form[prefix + "[" + name + "]"] == null ? "" : form[prefix + "[" + name + "]"]);
                    }
                    payment.SetAttribute("refund_of_sale", form[prefix + "[transaction_id]"] == null ? "" : form[prefix + "[transaction_id]"]);
                    paid += Amount(payment);
                    sale.AppendChild(payment);
                }
                if (paid != subTotal + Math.Round(taxedTotal * taxRate, 2))
                {
                    return GardadexServer.Error("The payments (" + paid + ") do not cover the total (" + (subTotal + Math.Round(taxedTotal * taxRate, 2)) + ").");
                }
                foreach (XmlElement item in sale.SelectNodes("item"))
                {
                    XmlElement unit = (XmlElement)server.Data.SelectSingleNode("/seed/inventory/unit[(@esn!='' and @esn=" + GardadexServer.Quote(item.GetAttribute("esn"))
                        + ") or (@serial_no!='' and @serial_no=" + GardadexServer.Quote(item.GetAttribute("serial_no")) + ")]");
                    if (item.GetAttribute("return_of_sale").Length > 0)
                    {
                        XmlElement returned = (XmlElement)sales.SelectSingleNode("sale[@id=" + GardadexServer.Quote(item.GetAttribute("return_of_sale"))
                            + "]/item[@item_number=" + GardadexServer.Quote(item.GetAttribute("return_of_item")) + "]");
                        if (returned != null)
                        {
                            returned.SetAttribute("returned", "true");
                        }
                        if (unit != null && item.GetAttribute("damaged") != "true")
                        {
                            unit.SetAttribute("sold", "false");
                        }
                    }
                    else if (unit != null)
                    {
                        unit.SetAttribute("sold", "true");
                    }
                }
                sales.AppendChild(sale);
                return sale.GetAttribute("id");
            });

            // A saved sale with the names its receipt prints; every attribute the receipt reads is there.
            server.Route("retail/get_sale.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement sale = (XmlElement)server.Data.SelectSingleNode("/seed/sales/sale[@id=" + GardadexServer.Quote(form["sale_id"] == null ? "" : form["sale_id"]) + "]");
                if (sale == null)
                {
                    return GardadexServer.Error("No sale " + form["sale_id"] + ".");
                }
                XmlElement employee = (XmlElement)server.Data.SelectSingleNode("/seed/employees/employee[@id=" + GardadexServer.Quote(sale.GetAttribute("employee_id")) + "]");
                XmlElement customer = (XmlElement)server.Data.SelectSingleNode("/seed/customers/customer[@id=" + GardadexServer.Quote(sale.GetAttribute("customer_id")) + "]");
                XmlElement store = (XmlElement)server.Data.SelectSingleNode("/seed/store");
                StringBuilder reply = new StringBuilder("<sale id=\"" + sale.GetAttribute("id") + "\" date=\"" + sale.GetAttribute("date")
                    + "\" tax_rate=\"" + sale.GetAttribute("tax_rate") + "\" comment=\"" + GardadexServer.SecurityElement(sale.GetAttribute("comment"))
                    + "\" store_name=\"" + GardadexServer.SecurityElement(store.GetAttribute("name"))
                    + "\" employee_name=\"" + GardadexServer.SecurityElement(employee == null ? "" : employee.GetAttribute("name"))
                    + "\" customer_name=\"" + GardadexServer.SecurityElement(customer == null ? "" : customer.GetAttribute("first_name") + " " + customer.GetAttribute("last_name")) + "\">");
                foreach (XmlElement item in sale.SelectNodes("item"))
                {
                    reply.Append("<item");
                    foreach (string name in new string[] { "item_number", "type", "name", "price", "taxed", "esn", "phone_number", "serial_no" })
                    {
                        reply.Append(" " + name + "=\"" + GardadexServer.SecurityElement(item.GetAttribute(name)) + "\"");
                    }
                    reply.Append("/>");
                }
                foreach (XmlElement payment in sale.SelectNodes("payment"))
                {
                    reply.Append("<payment");
                    foreach (string name in new string[] { "payment_id", "type", "amount", "card_last4", "check_number" })
                    {
                        reply.Append(" " + name + "=\"" + GardadexServer.SecurityElement(payment.GetAttribute(name)) + "\"");
                    }
                    reply.Append("/>");
                }
                return reply.Append("</sale>").ToString();
            });

            server.OpenRoute("authorize.net/gateway/transact.dll", delegate(NameValueCollection form, NameValueCollection query)
            {
                return form["x_cpversion"] != null ? CardPresent(server, form) : ECheck(server, form);
            });
        }

        private static decimal Amount(XmlElement payment)
        {
            return Decimal.Parse(payment.GetAttribute("amount"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// What later sales gave back of one payment of sale saleId.
        /// </summary>
        private static decimal Refunded(GardadexServer server, string saleId, string paymentId)
        {
            decimal refunded = 0m;
            foreach (XmlElement refund in server.Data.SelectNodes("/seed/sales/sale/payment[@refund_of_sale=" + GardadexServer.Quote(saleId)
                + " and @refund_of=" + GardadexServer.Quote(paymentId) + "]"))
            {
                refunded -= Amount(refund);
            }
            return refunded;
        }

        private static string PaymentType(string clientType)
        {
            switch (clientType)
            {
                case "Cash":
                case "CashBack":
                    return "cash";
                case "Check":
                case "CheckBack":
                    return "check";
                case "CreditCard":
                case "AuthCreditCard":
                case "ChargeBack":
                case "AuthChargeBack":
                    return "charge";
                case "GiftCertificate":
                    return "gift_certificate";
                case "Invoice":
                    return "invoice";
                case "eCheck":
                case "eCheckBack":
                    return "eCheck";
                default:
                    return clientType.ToLower();
            }
        }

        #region Gateway
        private static XmlElement Credentials(GardadexServer server)
        {
            return (XmlElement)server.Data.SelectSingleNode("/seed/retail/authorize_net_credentials");
        }

        private static XmlElement Transaction(GardadexServer server, string id, string type)
        {
            return (XmlElement)server.Data.SelectSingleNode("/seed/checkout/gateway_transaction[@id=" + GardadexServer.Quote(id == null ? "" : id)
                + " and @type=" + GardadexServer.Quote(type) + "]");
        }

        private static XmlElement NewTransaction(GardadexServer server, string type, decimal amount)
        {
            XmlElement checkout = (XmlElement)server.Data.SelectSingleNode("/seed/checkout");
            XmlElement transaction = server.Data.CreateElement("gateway_transaction");
            transaction.SetAttribute("id", RetailEndpoints.NextId(checkout, "gateway_transaction", "id").ToString());
            transaction.SetAttribute("type", type);
            transaction.SetAttribute("amount", amount.ToString(CultureInfo.InvariantCulture));
            transaction.SetAttribute("refunded", "0");
            transaction.SetAttribute("status", "captured");
            // A new transaction starts unsettled, and RefusalOf lets a CREDIT through only when
            // the settled attribute is "true". The real Authorize.Net gateway settles captured
            // transactions in its daily batch, which this stub does not do. So a CREDIT against a
            // transaction made through this stub is refused unless the seed data marks it settled.
            transaction.SetAttribute("settled", "false");
            checkout.AppendChild(transaction);
            return transaction;
        }

        private static bool Luhn(string number)
        {
            int sum = 0;
            for (int i = 0; i < number.Length; i++)
            {
                int digit = number[number.Length - 1 - i] - '0';
                if (digit < 0 || digit > 9)
                {
                    return false;
                }
                if (i % 2 == 1)
                {
                    digit = digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
                }
                sum += digit;
            }
            return number.Length >= 13 && sum % 10 == 0;
        }

        private static bool ParseAmount(string text, out decimal amount)
        {
            return Decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) && amount > 0;
        }

        /// <summary>
        /// Why a VOID or CREDIT of transaction (of card last4) for amount cannot be done; null
        /// when it can. A void needs an unsettled transaction, a credit a settled one with enough
        /// left to give back.
        /// </summary>
        private static string RefusalOf(XmlElement transaction, string last4, string type, decimal amount)
        {
            if (transaction == null || (last4 != null && transaction.GetAttribute("card_last4") != last4))
            {
                return "The transaction cannot be found.";
            }
            if (transaction.GetAttribute("status") == "voided")
            {
                return "This transaction has already been voided.";
            }
            if (type == "VOID")
            {
                return transaction.GetAttribute("settled") == "true" ? "A settled transaction cannot be voided." : null;
            }
            decimal left = Decimal.Parse(transaction.GetAttribute("amount"), CultureInfo.InvariantCulture) - Decimal.Parse(transaction.GetAttribute("refunded"), CultureInfo.InvariantCulture);
            if (transaction.GetAttribute("settled") != "true" || amount > left)
            {
                return "The referenced transaction does not meet the criteria for issuing a credit.";
            }
            return null;
        }

        private static void Settle(XmlElement transaction, string type, decimal amount)
        {
            if (type == "VOID")
            {
                transaction.SetAttribute("status", "voided");
            }
            else
            {
                transaction.SetAttribute("refunded", (Decimal.Parse(transaction.GetAttribute("refunded"), CultureInfo.InvariantCulture) + amount).ToString(CultureInfo.InvariantCulture));
            }
        }

        private static string CardReply(string code, string authCode, string transId, string refTransId, string error)
        {
            // The real card-present XML response puts a reason code in ErrorCode. This stub
            // repeats the response code (1, 2 or 3) there instead. It also leaves out fields the
            // real response carries, such as the AVS and card-code results and the transaction
            // hash.
            return "<?xml version=\"1.0\" ?><response><ResponseCode>" + code + "</ResponseCode>"
                + (error == null ? "" : "<Errors><Error><ErrorCode>" + code + "</ErrorCode><ErrorText>" + GardadexServer.SecurityElement(error) + "</ErrorText></Error></Errors>")
                + "<AuthCode>" + authCode + "</AuthCode><TransID>" + transId + "</TransID><Reftransid>" + refTransId + "</Reftransid></response>";
        }

        /// <summary>
        /// A card-present request: AUTH_CAPTURE with a typed card (x_card_num, x_exp_date MMYYYY
        /// or MMYY) or track 1 (B number ^ name ^ YYMM...), VOID, or CREDIT.
        /// </summary>
        private static string CardPresent(GardadexServer server, NameValueCollection form)
        {
            XmlElement credentials = Credentials(server);
            if (form["x_login"] != credentials.GetAttribute("api_login") || form["x_tran_key"] != credentials.GetAttribute("transaction_key"))
            {
                return CardReply("3", "", "0", "", "The merchant login ID or password is invalid or the account is inactive.");
            }
            decimal amount;
            if (form["x_type"] == "VOID" || form["x_type"] == "CREDIT")
            {
                XmlElement original = Transaction(server, form["x_ref_trans_id"], "card");
                string last4 = form["x_card_num"] == null ? "" : form["x_card_num"];
                last4 = last4.Substring(Math.Max(last4.Length - 4, 0));
                if (form["x_amount"] == null)
                {
                    amount = original == null ? 0m : Decimal.Parse(original.GetAttribute("amount"), CultureInfo.InvariantCulture) - Decimal.Parse(original.GetAttribute("refunded"), CultureInfo.InvariantCulture);
                }
                else if (!ParseAmount(form["x_amount"], out amount))
                {
                    return CardReply("3", "", "0", "", "A valid amount is required.");
                }
                string refusal = RefusalOf(original, last4, form["x_type"], amount);
                if (refusal != null)
                {
                    return CardReply("3", "", "0", form["x_ref_trans_id"], refusal);
                }
                Settle(original, form["x_type"], amount);
                string id = form["x_type"] == "VOID" ? original.GetAttribute("id") : NewTransaction(server, "card_credit", amount).GetAttribute("id");
                return CardReply("1", "", id, original.GetAttribute("id"), null);
            }
            if (form["x_type"] != "AUTH_CAPTURE" || !ParseAmount(form["x_amount"], out amount))
            {
                return CardReply("3", "", "0", "", "The transaction type or amount is invalid.");
            }
            string number = form["x_card_num"];
            string expiry = form["x_exp_date"];
            if (form["x_track1"] != null)
            {
                string[] track = form["x_track1"].Split('^');
                number = track.Length == 3 ? track[0].TrimStart('B') : "";
                expiry = track.Length == 3 && track[2].Length >= 4 ? track[2].Substring(2, 2) + track[2].Substring(0, 2) : "";
            }
            number = number == null ? "" : number;
            expiry = expiry == null ? "" : expiry;
            if (!Luhn(number))
            {
                return CardReply("2", "", "0", "", "The credit card number is invalid.");
            }
            DateTime expires;
            if (!DateTime.TryParseExact(expiry, new string[] { "MMyyyy", "MMyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out expires)
                || expires.AddMonths(1) <= DateTime.Now)
            {
                return CardReply("2", "", "0", "", "The credit card has expired.");
            }
            XmlElement transaction = NewTransaction(server, "card", amount);
            transaction.SetAttribute("card_last4", number.Substring(number.Length - 4));
            transaction.SetAttribute("auth_code", "A" + transaction.GetAttribute("id").PadLeft(5, '0'));
            return CardReply("1", transaction.GetAttribute("auth_code"), transaction.GetAttribute("id"), "", null);
        }

        private static string ECheckReply(string code, string reason, string authCode, string transId)
        {
            // The stub sends a real Authorize.Net AIM reply's first seven positions and stops
            // after the transaction id, whereas the real reply continues with many more fields. It
            // always uses ':' and ignores any x_delim_char in the request. The reason code is
            // always 1, even for declines and login errors, whereas the real gateway sends a
            // specific code for each.
            return code + ":1:1:" + reason + ":" + authCode + ":P:" + transId + ":";
        }

        /// <summary>
        /// An eCheck (AIM) request: an authorization (no x_type), VOID or CREDIT by x_trans_id.
        /// </summary>
        private static string ECheck(GardadexServer server, NameValueCollection form)
        {
            XmlElement credentials = Credentials(server);
            if (form["x_login"] != credentials.GetAttribute("cnp_api_login") || form["x_tran_key"] != credentials.GetAttribute("cnp_transaction_key"))
            {
                return ECheckReply("3", "The merchant login ID or password is invalid or the account is inactive.", "", "0");
            }
            decimal amount;
            if (!ParseAmount(form["x_amount"], out amount) || form["x_method"] != "ECHECK")
            {
                return ECheckReply("3", "A valid amount and method are required.", "", "0");
            }
            if (form["x_type"] == "VOID" || form["x_type"] == "CREDIT")
            {
                XmlElement original = Transaction(server, form["x_trans_id"], "echeck");
                string refusal = RefusalOf(original, null, form["x_type"], amount);
                if (refusal != null)
                {
                    return ECheckReply("3", refusal, "", "0");
                }
                Settle(original, form["x_type"], amount);
                return ECheckReply("1", "This transaction has been approved.", "", form["x_type"] == "VOID" ? original.GetAttribute("id") : NewTransaction(server, "echeck_credit", amount).GetAttribute("id"));
            }
            // An ABA routing number's digits, weighted 3, 7, 1 in turn, add up to a multiple of 10.
            string aba = form["x_bank_aba_code"] == null ? "" : form["x_bank_aba_code"];
            int sum = 0;
            bool digits = aba.Length == 9;
            for (int i = 0; i < aba.Length; i++)
            {
                digits = digits && char.IsDigit(aba[i]);
                sum += (aba[i] - '0') * new int[] { 3, 7, 1 }[i % 3];
            }
            if (!digits || sum % 10 != 0 || sum == 0 || String.IsNullOrEmpty(form["x_bank_acct_num"]))
            {
                return ECheckReply("2", "This transaction has been declined.", "", "0");
            }
            XmlElement transaction = NewTransaction(server, "echeck", amount);
            transaction.SetAttribute("auth_code", "E" + transaction.GetAttribute("id").PadLeft(5, '0'));
            return ECheckReply("1", "This transaction has been approved.", transaction.GetAttribute("auth_code"), transaction.GetAttribute("id"));
        }
        #endregion
    }
}
