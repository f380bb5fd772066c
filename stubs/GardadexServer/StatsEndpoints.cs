// Stand-in endpoints of the store server for the Stats part: the Stats menu, the commission report with
// its periods, tiers, adjustments and finalizing, and the transaction view with its exception requests.
// Commissions come from the stored sales: an item earns its profit (price less the product's cost,
// negative when returned) as guaranteed commission, and the plan_commission of its plan as
// non-guaranteed commission.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Xml;

namespace GardadexServer
{
    public class StatsEndpoints
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// One commission line: an item of a sale.
        /// </summary>
        private class CommissionLine
        {
            public XmlElement Sale;
            public XmlElement Item;
            public decimal Guaranteed;
            public decimal NonGuaranteed;
            public string PlanCommissionId = "";
        }

        public static void Register(GardadexServer server)
        {
            server.Route("stats/get_menu.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement employee = server.EmployeeForToken(query["token"]);
                return "<menu>" + MenuItems(server.Data.SelectSingleNode("/seed/stats/menu"), Level(employee)) + "</menu>";
            });

            server.Route("stats/managed_employees.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement me = server.EmployeeForToken(query["token"]);
                StringBuilder reply = new StringBuilder("<employees>");
                foreach (XmlElement employee in server.Data.SelectNodes("/seed/employees/employee"))
                {
                    if (employee == me || employee.GetAttribute("manager_id") == me.GetAttribute("id"))
                    {
                        reply.Append("<employee" + Attr("employee_id", employee.GetAttribute("id")) + Attr("employee_name", employee.GetAttribute("name")) + "/>");
                    }
                }
                return reply.Append("</employees>").ToString();
            });

            server.Route("stats/managed_locations.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement me = server.EmployeeForToken(query["token"]);
                bool manager = IsManager(server.Data, me);
                StringBuilder reply = new StringBuilder("<locations>");
                foreach (XmlElement location in server.Data.SelectNodes("/seed/locations/location"))
                {
                    if (manager || location.GetAttribute("id") == me.GetAttribute("location_id"))
                    {
                        reply.Append("<location" + Attr("location_id", location.GetAttribute("id")) + Attr("location_name", location.GetAttribute("name")) + "/>");
                    }
                }
                return reply.Append("</locations>").ToString();
            });

            server.Route("stats/employee_managers.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                StringBuilder reply = new StringBuilder("<managers>");
                foreach (XmlElement employee in server.Data.SelectNodes("/seed/employees/employee"))
                {
                    if (IsManager(server.Data, employee))
                    {
                        reply.Append("<manager" + Attr("employee_id", employee.GetAttribute("id")) + Attr("manager_name", employee.GetAttribute("name")) + "/>");
                    }
                }
                return reply.Append("</managers>").ToString();
            });

            server.Route("stats/commission_viewer/employee_permission_levels.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement me = server.EmployeeForToken(query["token"]);
                StringBuilder reply = new StringBuilder("<permissions>");
                foreach (XmlElement permission in server.Data.SelectNodes("/seed/stats/permission"))
                {
                    string name = permission.GetAttribute("name");
                    reply.Append("<permission" + Attr("name", name) + Attr("value", Allowed(server.Data, me, name) ? "true" : "false") + "/>");
                }
                return reply.Append("</permissions>").ToString();
            });

            server.Route("stats/commission_viewer.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                DateTime start = ParseDate(form["start_date"]);
                DateTime end = ParseDate(form["end_date"]);
                ArrayList employeeIds = new ArrayList();
                string locationId = null;
                if (form["commission_mode_id"] == "2")
                {
                    // A store's report covers everyone who sold there in the period.
                    locationId = form["location_id"];
                    foreach (XmlElement sale in server.Data.SelectNodes("/seed/sales/sale[@location_id=" + GardadexServer.Quote(locationId) + "]"))
                    {
                        if (InPeriod(sale.GetAttribute("date"), start, end) && !employeeIds.Contains(sale.GetAttribute("employee_id")))
                        {
                            employeeIds.Add(sale.GetAttribute("employee_id"));
                        }
                    }
                }
                else
                {
                    employeeIds.Add(form["employee_id"]);
                }
                StringBuilder reply = new StringBuilder("<commission_report>");
                foreach (string employeeId in employeeIds)
                {
                    AppendEmployee(reply, server.Data, employeeId, locationId, start, end);
                }
                foreach (string[] tier in Tiers(server.Data, start))
                {
                    reply.Append("<tier" + Attr("percent", tier[2]) + Attr("tier_min", tier[1]) + Attr("tier_max", tier[3]) + "/>");
                }
                return reply.Append("</commission_report>").ToString();
            });

            // Stores each employee's figures for the period; the employee's report then shows them.
            server.Route("stats/commission_finalizer.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                DateTime start = ParseDate(form["start_date"]);
                DateTime end = ParseDate(form["end_date"]);
                ArrayList accepted = new ArrayList();
                ArrayList employeeIds = new ArrayList();
                foreach (string key in form.AllKeys)
                {
                    if (key.StartsWith("plan_commission_ids_to_accept["))
                    {
                        accepted.Add(form[key]);
                    }
                    else if (key.StartsWith("commission_data[") && key.EndsWith("][tier_percent]"))
                    {
                        employeeIds.Add(key.Substring(16, key.Length - 16 - 15));
                    }
                }
                XmlNode finalizations = server.Data.SelectSingleNode("/seed/stats/finalizations");
                foreach (string employeeId in employeeIds)
                {
                    string prefix = "commission_data[" + employeeId + "]";
                    decimal rate = Number(form[prefix + "[tier_percent]"]);
                    decimal losses = Number(form[prefix + "[losses]"]);
                    decimal overtimeBonus = Number(form[prefix + "[overtime_bonus]"]);
                    decimal guaranteed = 0;
                    decimal nonGuaranteed = 0;
                    foreach (CommissionLine line in Commissions(server.Data, employeeId, null, start, end))
                    {
                        guaranteed += line.Guaranteed;
                        if (line.NonGuaranteed <= 0 || accepted.Contains(line.PlanCommissionId))
                        {
                            nonGuaranteed += line.NonGuaranteed;
                        }
                    }
                    decimal pay = Math.Round(rate * guaranteed / 100m + losses, 2) + Math.Round(rate * nonGuaranteed / 100m, 2)
                        + Adjustments(server.Data, employeeId, start, end) + overtimeBonus;
                    XmlElement finalized = server.Data.CreateElement("finalized");
                    finalized.SetAttribute("employee_id", employeeId);
                    finalized.SetAttribute("start_date", start.ToString(DateFormat));
                    finalized.SetAttribute("end_date", end.ToString(DateFormat));
                    finalized.SetAttribute("tier_percent", rate.ToString(CultureInfo.InvariantCulture));
                    finalized.SetAttribute("losses", Money(losses));
                    finalized.SetAttribute("overtime_bonus", Money(overtimeBonus));
                    finalized.SetAttribute("commission_subtotal", Money(guaranteed + nonGuaranteed));
                    finalized.SetAttribute("total_profits", Money(pay));
                    finalized.SetAttribute("plan_commission_ids", string.Join(",", (string[])accepted.ToArray(typeof(string))));
                    finalizations.AppendChild(finalized);
                }
                return "<ok/>";
            });

            server.Route("stats/add_adjustment_by_period.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                DateTime date = ParseDate(form["effective_date"]);
                foreach (XmlElement finalized in server.Data.SelectNodes("/seed/stats/finalizations/finalized[@employee_id=" + GardadexServer.Quote(form["employee_id"]) + "]"))
                {
                    if (InPeriod(form["effective_date"], ParseDate(finalized.GetAttribute("start_date")), ParseDate(finalized.GetAttribute("end_date"))))
                    {
                        return "<error" + Attr("reason", "The commissions of that period are already finalized.") + "/>";
                    }
                }
                XmlElement adjustment = server.Data.CreateElement("period_adjustment");
                adjustment.SetAttribute("employee_id", form["employee_id"]);
                adjustment.SetAttribute("amount", Money(Number(form["amount"])));
                adjustment.SetAttribute("description", form["description"]);
                adjustment.SetAttribute("effective_date", date.ToString(DateFormat));
                server.Data.SelectSingleNode("/seed/stats/period_adjustments").AppendChild(adjustment);
                return "<ok/>";
            });

            // get_periods answers the definitions; set_periods replaces them and answers nothing
            // when it succeeds, or the reason it refuses.
            server.Route("stats/commission_periods.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlNode stats = server.Data.SelectSingleNode("/seed/stats");
                if (form["set_periods"] == "true")
                {
                    if (!Allowed(server.Data, server.EmployeeForToken(query["token"]), "can_modify_tiers"))
                    {
                        return "You may not change the commission periods.";
                    }
                    int nextId = 1;
                    foreach (XmlElement period in stats.SelectNodes("commission_period"))
                    {
                        nextId = Math.Max(nextId, Convert.ToInt32(period.GetAttribute("commission_period_id")) + 1);
                        stats.RemoveChild(period);
                    }
                    for (int i = 0; form["commission_period[" + i + "][start_date]"] != null; i++)
                    {
                        string prefix = "commission_period[" + i + "]";
                        XmlElement period = server.Data.CreateElement("commission_period");
                        string id = form[prefix + "[commission_period_id]"];
                        period.SetAttribute("commission_period_id", id.StartsWith("t") ? (nextId++).ToString() : id);
                        period.SetAttribute("start_date", form[prefix + "[start_date]"]);
                        period.SetAttribute("frequency", form[prefix + "[frequency]"]);
                        period.SetAttribute("units", form[prefix + "[units]"]);
                        period.SetAttribute("tier_string", form[prefix + "[tier_string]"]);
                        stats.AppendChild(period);
                    }
                    return "";
                }
                StringBuilder reply = new StringBuilder("<commission_periods>");
                foreach (XmlElement period in Periods(server.Data))
                {
                    reply.Append("<commission_period" + Attr("commission_period_id", period.GetAttribute("commission_period_id"))
                        + Attr("start_date", period.GetAttribute("start_date")) + Attr("frequency", period.GetAttribute("frequency"))
                        + Attr("units", period.GetAttribute("units")) + Attr("tier_string", period.GetAttribute("tier_string")) + "/>");
                }
                return reply.Append("</commission_periods>").ToString();
            });

            server.Route("stats/transaction_viewer.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                string transactionId = form["transaction_id"];
                XmlElement sale = (XmlElement)server.Data.SelectSingleNode("/seed/sales/sale[@id=" + GardadexServer.Quote(transactionId) + "]");
                if (sale == null)
                {
                    return GardadexServer.Error("There is no transaction " + transactionId + ".");
                }
                XmlElement customer = (XmlElement)server.Data.SelectSingleNode("/seed/customers/customer[@id=" + GardadexServer.Quote(sale.GetAttribute("customer_id")) + "]");
                XmlElement seller = Element(server.Data, "employees/employee", sale.GetAttribute("employee_id"));
                StringBuilder reply = new StringBuilder("<transaction>");
                reply.Append("<transaction_info" + Attr("customer_name", customer == null ? "" : customer.GetAttribute("first_name") + " " + customer.GetAttribute("last_name"))
                    + Attr("employee_name", seller == null ? "" : seller.GetAttribute("name"))
                    + Attr("location_name", Element(server.Data, "locations/location", sale.GetAttribute("location_id")).GetAttribute("name"))
                    + Attr("can_edit", IsManager(server.Data, server.EmployeeForToken(query["token"])) ? "true" : "false")
                    + Attr("sale_date", sale.GetAttribute("date")) + "/>");
                foreach (CommissionLine line in Lines(server.Data, sale))
                {
                    XmlElement plan = Element(server.Data, "plans/plan", line.Item.GetAttribute("plan_id"));
                    reply.Append("<sale_item" + Attr("item_number", line.Item.GetAttribute("item_number")) + Attr("product", line.Item.GetAttribute("name"))
                        + Attr("price", line.Item.GetAttribute("price")) + Attr("plan", plan == null ? "" : plan.GetAttribute("name"))
                        + Attr("returned", line.Item.GetAttribute("returned")) + Attr("commission", Money(line.Guaranteed + line.NonGuaranteed)) + "/>");
                }
                if (sale.GetAttribute("comment").Length > 0)
                {
                    reply.Append("<comment" + Attr("text", sale.GetAttribute("comment")) + Attr("comment_type", "sale") + Attr("employee_name", seller == null ? "" : seller.GetAttribute("name")) + "/>");
                }
                foreach (XmlElement request in server.Data.SelectNodes("/seed/stats/exception_requests/exception_request[@transaction_id=" + GardadexServer.Quote(transactionId) + "]"))
                {
                    reply.Append("<exception_request" + Attr("accepted", request.GetAttribute("accepted")) + Attr("request_reason", request.GetAttribute("request_reason"))
                        + Attr("manager_reason", request.GetAttribute("manager_reason")) + Attr("item_number", request.GetAttribute("item_number"))
                        + Attr("commission_exception_id", request.GetAttribute("commission_exception_id")) + "/>");
                }
                foreach (XmlElement adjustment in server.Data.SelectNodes("/seed/stats/transaction_adjustments/transaction_adjustment[@transaction_id=" + GardadexServer.Quote(transactionId) + "]"))
                {
                    reply.Append("<commission_adjustment" + Attr("adjustment_amount", adjustment.GetAttribute("amount")) + Attr("item_number", adjustment.GetAttribute("item_number")) + "/>");
                }
                return reply.Append("</transaction>").ToString();
            });

            server.Route("stats/request_exception.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlNode requests = server.Data.SelectSingleNode("/seed/stats/exception_requests");
                XmlElement request = server.Data.CreateElement("exception_request");
                request.SetAttribute("commission_exception_id", (requests.ChildNodes.Count + 1).ToString());
                request.SetAttribute("transaction_id", form["transaction_id"]);
                request.SetAttribute("item_number", form["item_number"]);
                request.SetAttribute("manager_id", form["manager_id"]);
                request.SetAttribute("employee_id", server.EmployeeForToken(query["token"]).GetAttribute("id"));
                request.SetAttribute("request_reason", form["reason"]);
                request.SetAttribute("accepted", "");
                request.SetAttribute("manager_reason", "");
                requests.AppendChild(request);
                return "<ok/>";
            });

            // The answer is stored as accepted="true" or "false"; pending leaves it empty.
            server.Route("stats/update_commission_exception.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement request = (XmlElement)server.Data.SelectSingleNode("/seed/stats/exception_requests/exception_request[@commission_exception_id="
                    + GardadexServer.Quote(form["exception_id"] == null ? "" : form["exception_id"]) + "]");
                if (request == null || request.GetAttribute("transaction_id") != form["transaction_id"] || request.GetAttribute("item_number") != form["item_number"])
                {
                    return GardadexServer.Error("No such exception request on that transaction item.");
                }
                request.SetAttribute("accepted", form["accepted"] == "accepted" ? "true" : (form["accepted"] == "denied" ? "false" : ""));
                request.SetAttribute("manager_reason", form["manager_reason"] == null ? "" : form["manager_reason"]);
                return "<ok/>";
            });

            // An adjustment that answers an exception request accepts it.
            server.Route("stats/add_adjustment.php", delegate(NameValueCollection form, NameValueCollection query)
            {
                XmlElement adjustment = server.Data.CreateElement("transaction_adjustment");
                adjustment.SetAttribute("transaction_id", form["transaction_id"]);
                adjustment.SetAttribute("item_number", form["item_number"]);
                adjustment.SetAttribute("amount", Money(Number(form["amount"])));
                adjustment.SetAttribute("description", form["description"]);
                adjustment.SetAttribute("exception_id", form["exception_id"] == null ? "" : form["exception_id"]);
                server.Data.SelectSingleNode("/seed/stats/transaction_adjustments").AppendChild(adjustment);
                XmlElement request = (XmlElement)server.Data.SelectSingleNode("/seed/stats/exception_requests/exception_request[@commission_exception_id="
                    + GardadexServer.Quote(adjustment.GetAttribute("exception_id")) + "]");
                if (request != null)
                {
                    request.SetAttribute("accepted", "true");
                }
                return "<ok/>";
            });
        }

        #region Report

        /// <summary>
        /// An employee element of the report, with an explicit end tag, holding the commissions of the
        /// period (at the store, when given) and the adjustments. Stored figures replace the computed
        /// ones once the period is finalized.
        /// </summary>
        private static void AppendEmployee(StringBuilder reply, XmlDocument data, string employeeId, string locationId, DateTime start, DateTime end)
        {
            XmlElement employee = Element(data, "employees/employee", employeeId);
            XmlElement settings = (XmlElement)data.SelectSingleNode("/seed/stats/commission_employee[@employee_id=" + GardadexServer.Quote(employeeId) + "]");
            XmlElement finalized = (XmlElement)data.SelectSingleNode("/seed/stats/finalizations/finalized[@employee_id=" + GardadexServer.Quote(employeeId)
                + " and @start_date=" + GardadexServer.Quote(start.ToString(DateFormat)) + " and @end_date=" + GardadexServer.Quote(end.ToString(DateFormat)) + "]");
            decimal hours = 0;
            decimal overtime = 0;
            foreach (XmlElement worked in data.SelectNodes("/seed/stats/hours[@employee_id=" + GardadexServer.Quote(employeeId) + "]"))
            {
                if (InPeriod(worked.GetAttribute("date"), start, end))
                {
                    hours += Number(worked.GetAttribute("hours_worked"));
                    overtime += Number(worked.GetAttribute("overtime_hours_worked"));
                }
            }
            reply.Append("<employee" + Attr("employee_name", employee.GetAttribute("name"))
                + Attr("tier_percentage", finalized != null ? finalized.GetAttribute("tier_percent") : (settings == null ? "100" : settings.GetAttribute("tier_percentage")))
                + Attr("finalized", finalized != null ? "true" : "false") + Attr("hours_worked", hours.ToString(CultureInfo.InvariantCulture))
                + Attr("overtime_hours_worked", overtime.ToString(CultureInfo.InvariantCulture)) + Attr("refernce_val", employeeId)
                + Attr("term_date", employee.GetAttribute("term_date")) + Attr("assigned_store", Element(data, "locations/location", employee.GetAttribute("location_id")).GetAttribute("name")));
            if (finalized != null)
            {
                reply.Append(Attr("losses", finalized.GetAttribute("losses")) + Attr("overtime_bonus", finalized.GetAttribute("overtime_bonus"))
                    + Attr("commission_subtotal", finalized.GetAttribute("commission_subtotal")) + Attr("total_profits", finalized.GetAttribute("total_profits")));
            }
            reply.Append(">");
            foreach (CommissionLine line in Commissions(data, employeeId, locationId, start, end))
            {
                reply.Append("<commission" + Attr("transaction_id", line.Sale.GetAttribute("id")) + Attr("item_number", line.Item.GetAttribute("item_number"))
                    + Attr("date", line.Sale.GetAttribute("date")) + Attr("description", line.Item.GetAttribute("name"))
                    + Attr("ga_amount", Money(line.Guaranteed)) + Attr("ng_amount", Money(line.NonGuaranteed)) + Attr("employee_id", employeeId)
                    + Attr("previously_finalized", "false") + Attr("plan_commission_id", line.PlanCommissionId) + "/>");
            }
            foreach (XmlElement adjustment in AdjustmentElements(data, employeeId, start, end))
            {
                reply.Append("<adjustment" + Attr("amount", adjustment.GetAttribute("amount")) + Attr("description", adjustment.GetAttribute("description")) + "/>");
            }
            reply.Append("</employee>");
        }

        private static ArrayList Commissions(XmlDocument data, string employeeId, string locationId, DateTime start, DateTime end)
        {
            ArrayList lines = new ArrayList();
            foreach (XmlElement sale in data.SelectNodes("/seed/sales/sale[@employee_id=" + GardadexServer.Quote(employeeId) + "]"))
            {
                if (InPeriod(sale.GetAttribute("date"), start, end) && (locationId == null || sale.GetAttribute("location_id") == locationId))
                {
                    lines.AddRange(Lines(data, sale));
                }
            }
            return lines;
        }

        private static ArrayList Lines(XmlDocument data, XmlElement sale)
        {
            ArrayList lines = new ArrayList();
            foreach (XmlElement item in sale.SelectNodes("item"))
            {
                CommissionLine line = new CommissionLine();
                line.Sale = sale;
                line.Item = item;
                XmlElement product = Element(data, "products/product", item.GetAttribute("product_id"));
                line.Guaranteed = Number(item.GetAttribute("price")) - (product == null ? 0 : Number(product.GetAttribute("cost")));
                XmlElement planCommission = (XmlElement)data.SelectSingleNode("/seed/stats/plan_commission[@plan_id=" + GardadexServer.Quote(item.GetAttribute("plan_id")) + "]");
                if (planCommission != null)
                {
                    line.NonGuaranteed = Number(planCommission.GetAttribute("amount"));
                    line.PlanCommissionId = planCommission.GetAttribute("plan_commission_id");
                }
                if (item.GetAttribute("returned") == "true")
                {
                    line.Guaranteed = -line.Guaranteed;
                    line.NonGuaranteed = -line.NonGuaranteed;
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// The employee's period adjustments dated in the period, and the adjustments of the
        /// employee's sales of the period.
        /// </summary>
        private static ArrayList AdjustmentElements(XmlDocument data, string employeeId, DateTime start, DateTime end)
        {
            ArrayList adjustments = new ArrayList();
            foreach (XmlElement adjustment in data.SelectNodes("/seed/stats/period_adjustments/period_adjustment[@employee_id=" + GardadexServer.Quote(employeeId) + "]"))
            {
                if (InPeriod(adjustment.GetAttribute("effective_date"), start, end))
                {
                    adjustments.Add(adjustment);
                }
            }
            foreach (XmlElement adjustment in data.SelectNodes("/seed/stats/transaction_adjustments/transaction_adjustment"))
            {
                XmlElement sale = Element(data, "sales/sale", adjustment.GetAttribute("transaction_id"));
                if (sale != null && sale.GetAttribute("employee_id") == employeeId && InPeriod(sale.GetAttribute("date"), start, end))
                {
                    adjustments.Add(adjustment);
                }
            }
            return adjustments;
        }

        private static decimal Adjustments(XmlDocument data, string employeeId, DateTime start, DateTime end)
        {
            decimal total = 0;
            foreach (XmlElement adjustment in AdjustmentElements(data, employeeId, start, end))
            {
                total += Number(adjustment.GetAttribute("amount"));
            }
            return total;
        }

        /// <summary>
        /// The tiers of the period definition in force at start, as { id, min, percent, max }: a
        /// tier_string item is "id;min;percent[;max]"; without a max a tier runs to the next one's
        /// minimum, and the last one is open.
        /// </summary>
        private static ArrayList Tiers(XmlDocument data, DateTime start)
        {
            ArrayList tiers = new ArrayList();
            XmlElement current = null;
            foreach (XmlElement period in Periods(data))
            {
                if (PeriodStart(period) <= start)
                {
                    current = period;
                }
            }
            if (current == null || current.GetAttribute("tier_string").Length == 0)
            {
                return tiers;
            }
            string[] items = current.GetAttribute("tier_string").Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string[] fields = items[i].Split(';');
                string max = fields.Length > 3 ? fields[3] : (i + 1 < items.Length ? items[i + 1].Split(';')[1] : "");
                tiers.Add(new string[] { fields[0], fields[1], fields[2], max });
            }
            return tiers;
        }

        private static ArrayList Periods(XmlDocument data)
        {
            ArrayList periods = new ArrayList(data.SelectNodes("/seed/stats/commission_period").Count);
            foreach (XmlElement period in data.SelectNodes("/seed/stats/commission_period"))
            {
                int i = 0;
                while (i < periods.Count && PeriodStart((XmlElement)periods[i]) <= PeriodStart(period))
                {
                    i++;
                }
                periods.Insert(i, period);
            }
            return periods;
        }

        /// <summary>
        /// Period start dates are kept as month-day-year.
        /// </summary>
        private static DateTime PeriodStart(XmlElement period)
        {
            string[] date = period.GetAttribute("start_date").Split('-');
            return new DateTime(Convert.ToInt32(date[2]), Convert.ToInt32(date[0]), Convert.ToInt32(date[1]));
        }

        #endregion

        #region Helpers

        private static string MenuItems(XmlNode parent, int level)
        {
            StringBuilder reply = new StringBuilder();
            foreach (XmlElement item in parent.SelectNodes("menu_item"))
            {
                if (item.GetAttribute("min_level").Length > 0 && level < Convert.ToInt32(item.GetAttribute("min_level")))
                {
                    continue;
                }
                string subItems = MenuItems(item, level);
                reply.Append("<menu_item" + Attr("id", item.GetAttribute("id")) + Attr("name", item.GetAttribute("name"))
                    + Attr("url", item.GetAttribute("url")) + Attr("client_id", item.GetAttribute("client_id")));
                reply.Append(subItems.Length == 0 ? "/>" : ">" + subItems + "</menu_item>");
            }
            return reply.ToString();
        }

        private static int Level(XmlElement employee)
        {
            return Convert.ToInt32(employee.GetAttribute("permission_level"));
        }

        /// <summary>
        /// Whether the employee's permission level reaches the one the permission asks for.
        /// </summary>
        private static bool Allowed(XmlDocument data, XmlElement employee, string name)
        {
            XmlElement permission = (XmlElement)data.SelectSingleNode("/seed/stats/permission[@name=" + GardadexServer.Quote(name) + "]");
            return permission != null && Level(employee) >= Convert.ToInt32(permission.GetAttribute("min_level"));
        }

        /// <summary>
        /// A manager is an employee whom another employee reports to.
        /// </summary>
        private static bool IsManager(XmlDocument data, XmlElement employee)
        {
            return data.SelectSingleNode("/seed/employees/employee[@manager_id=" + GardadexServer.Quote(employee.GetAttribute("id")) + "]") != null;
        }

        private static XmlElement Element(XmlDocument data, string path, string id)
        {
            return (XmlElement)data.SelectSingleNode("/seed/" + path + "[@id=" + GardadexServer.Quote(id == null ? "" : id) + "]");
        }

        private static string Attr(string name, string value)
        {
            return " " + name + "=\"" + GardadexServer.SecurityElement(value) + "\"";
        }

        private static DateTime ParseDate(string text)
        {
            return DateTime.ParseExact(text, DateFormat, CultureInfo.InvariantCulture);
        }

        private static bool InPeriod(string date, DateTime start, DateTime end)
        {
            DateTime when = ParseDate(date);
            return when >= start && when <= end;
        }

        private static decimal Number(string text)
        {
            return text == null || text.Length == 0 ? 0 : decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        private static string Money(decimal amount)
        {
            return amount.ToString("0.00", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
