using System.Collections;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// A question a carrier asks when a phone is activated on one of its plans, with the answers
	/// to choose from (none for a free answer) and the answer given.
	/// </summary>
	public class DynamicField
	{
		public int id;
		public string fieldType;
		public string name;
		public bool required;
		public int carrierId;
		public ArrayList Answers = new ArrayList();
		public string Value = "";

		public DynamicField(int id, string fieldType, string name, bool required, int carrierId)
		{
			this.id = id;
			this.fieldType = fieldType;
			this.name = name;
			this.required = required;
			this.carrierId = carrierId;
		}

		public void AddAnswer(string text)
		{
			Answers.Add(text);
		}
	}
}
