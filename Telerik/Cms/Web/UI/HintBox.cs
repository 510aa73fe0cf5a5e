/*
 * Holds one Hint and its index as a naming container for data-bound templates; DataItemIndex and
 * DisplayIndex both return the index given at construction.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Cms.Web.UI
{
	public class HintBox : Control, IDataItemContainer, INamingContainer 
	{
		public HintBox(int index, Hint data)
		{
			this.index = index; 
			this.data  = data; 
		}

		Hint data; 
		int  index; 

		public Hint DataItem 
		{
			get { return data; }
		}
		object IDataItemContainer.DataItem 
		{
			get { return data; }
		}
		public int DataItemIndex 
		{
			get { return index; }
		}
		
		public int DisplayIndex 
		{
			get { return index; }
		}
	}
}
