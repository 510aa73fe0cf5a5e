/*
 * Content pages pass a section, title, description and heading through write-only properties,
 * which Page_Load copies into the master's controls, so they must be set before that handler runs.
 */
using System;
using System.Data;

public partial class App_Page : System.Web.UI.MasterPage {
  private string section;
  private string title;
  private string description;
  private string h1;

  public string Section {
    set {
      section = value;
    } 
  }

  public string Title {
    set {
      title = value;
    }
  }

  public string Description {
    set {
      description = value;
    }
  }

  public string H1 {
    set {
      h1 = value;
    }
  }

  protected void Page_Load(object sender, System.EventArgs e) {
    // One menu data set is fetched and shared by both the top and bottom controls.
    DataSet ds = GpsLocator.Data.App.Tabs("Menu");
    ccTop.DataSource = ds;
    // Only the top control receives the current section.
    ccTop.Section = section;
    ccBottom.DataSource = ds;
    // Title, description and heading are shown only where a content page sets them.
    if (title != null) Page.Title = title;
    metaDescription.Content = description;
    hHeading.InnerText = h1;
    hHeading.Visible = h1 != null;
  }
}
