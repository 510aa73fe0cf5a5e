using System;
using System.Data;

public partial class App_Page : System.Web.UI.MasterPage {
  protected System.Web.Profile.DefaultProfile Profile {
    get {
      return (System.Web.Profile.DefaultProfile)Context.Profile;
    }
  }

  protected System.Web.HttpApplication ApplicationInstance {
    get {
      return Context.ApplicationInstance;
    }
  }

  private string section;

  public string Section {
    set {
      section = value;
    } 
  }

  protected void Page_Load(object sender, System.EventArgs e) {
    DataSet ds = GpsLocator.Data.App.Tabs("Menu");
    ccTop.DataSource = ds;
    // Content pages must set Section before this runs; their own Page_Load fires first. If they
    // never set it, null is passed.
    ccTop.Section = section;
    // Both bars share one DataSet instance.
    ccBottom.DataSource = ds;
  }
}
