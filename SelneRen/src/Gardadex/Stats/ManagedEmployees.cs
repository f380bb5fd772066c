/*
 * A drop-down list of employees fetched from the server. RefreshData disables the box and requests
 * stats/managed_employees.php. Its callback, onXmlData, rebuilds the displayed names and the
 * parallel EmployeeIDs list. EmployeeID returns the ID at the selected index, so the two lists
 * must keep identical order and length.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;
using ShellLib;

namespace SelneRen.Gardadex.Stats
{
	public class ManagedEmployees : ComboBox
	{
		
		public ManagedEmployees(Control parent) {
			DropDownStyle = ComboBoxStyle.DropDownList;
			Parent = parent;
			RefreshData();
		}

		public void RefreshData() {
			Enabled = false;
			Globals.uploadDataAsync(false, false, "stats/managed_employees.php", new System.Collections.Specialized.NameValueCollection(), new Globals.XmlCallBack(onXmlData), true, null);
		}

		private void onXmlData(XmlTextReader xmlReader, object unused) {
			Items.Clear();
			EmployeeIDs.Clear();
			xmlReader.MoveToFirstAttribute();
			// Walks every node to the end of the reply. Only elements named employee add an entry,
			// each adding one ID and one name so the indexes stay aligned.
			while (!xmlReader.EOF) {
				if (xmlReader.Name == "employee") {
					EmployeeIDs.Add(xmlReader.GetAttribute("employee_id"));
					Items.Add(xmlReader.GetAttribute("employee_name"));
				}
				xmlReader.Read();
			}
			// The box is enabled only with two or more employees, so a single employee is shown
			// preselected but cannot be changed. With none it stays disabled and unselected.
			if (Items.Count > 1) {
				Enabled = true;
			}
			if (Items.Count > 0) {
				SelectedIndex = 0;
			}
		}

		public string EmployeeID {
			get {
				// With nothing selected, SelectedIndex is -1 and the ArrayList indexer throws.
				return EmployeeIDs[SelectedIndex].ToString();
			}
		}


		private ArrayList EmployeeIDs = new ArrayList();
	}
}
