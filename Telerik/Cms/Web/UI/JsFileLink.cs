/*
 * Emits a script reference to the selected file, either by adding a script element to the page
 * header or, when there is no page, by writing the tag straight to the output.
 */
namespace Telerik.Cms.Web.UI
{
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class JsFileLink : FileSelector
	{

				
		#region Protected Members

		protected override MimeTypes FileType
		{
			get{return base.FileType;}	
			// The setter ignores its value and always sets JS.
			set{ base.FileType = FileSelector.MimeTypes.JS ;}
		}
		protected override void Render(HtmlTextWriter writer)
		{
			if (this.Page == null)
			{
				string resolvedUrl = this.ResolveUrl(FileName);
                writer.Write("<script ");
				writer.Write("type=\"text/javascript\" ");
				writer.Write("src=\"" + resolvedUrl + "\"");
				writer.Write("></script>");
			}
			else
			{
				base.Render(writer);
			}
		}
		
		protected override void CreateChildControls()
		{
			base.CreateChildControls();
			string resolvedUrl = this.ResolveUrl(FileName);			
			
			control.TagName = "script";
			control.Attributes.Add("src", resolvedUrl);
		    control.Attributes.Add("type", "text/javascript");
			
			// Page.Header is available only when the page has a server-side head element.
			this.Page.Header.Controls.Add(control);


		}
		#endregion
	}
}
