/*
 * Holds one non-guaranteed commission: its amount, its display text, the span of sale dates it
 * covers, and whether it should be paid. A new one starts with both dates set to the given date
 * and Pay set to true.
 */
using System;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Stats.CommissionViewer {
  public class NonGuaranteedCommission
  {
    public decimal Amount;
    public DateTime EarliestSaleDate;
    public DateTime LatestSaleDate;
    public bool Pay;
    public string Text;

    public NonGuaranteedCommission(decimal Amount, DateTime StarterDate, string Text)
    {
      this.EarliestSaleDate = StarterDate;
      this.LatestSaleDate = StarterDate;
      this.Amount = Amount;
      this.Text = Text;
      this.Pay = true;
    }
  }
}
