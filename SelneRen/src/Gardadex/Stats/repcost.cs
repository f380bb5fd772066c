/*
 * Holds a rep cost record as three strings: an ID, a start date and a cost. Each has a get/set
 * property over a private field that starts as null.
 */
namespace SelneRen.Gardadex.Stats
{
  public class RepCost
  {
    public string RepCostId
    {
      get
      {
        return repCostId;
      }

      set
      {
        repCostId = value;
      }
    }
    public string StartDate
    {
      get
      {
        return startDate;
      }

      set
      {
        startDate = value;
      }
    }
    public string Cost
    {
      get
      {
        return cost;
      }

      set
      {
        cost = value;
      }
    }
    private string cost = null;
    private string startDate = null;
    private string repCostId = null;
  }
}
