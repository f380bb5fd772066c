/*
 * Code-behind for a WPF user control that only builds its XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Automation;
using Microsoft.Win32;
using SelneRen;

namespace SelneRen.Retail
{
    /// <summary>
    /// Interaction logic for PaymentCredit.xaml
    /// </summary>
    public partial class PaymentCredit : UserControl
    {
        public PaymentCredit()
        {
            // Named XAML elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
