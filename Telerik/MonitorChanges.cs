using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public class MonitorChanges
{
    /// <summary>
    /// This method asigned javascript method to the page, that will prompt a dialog message, if the user navigates
    /// away from the page without accepting the changes.
    /// </summary>
    /// <param name="page">The current page.</param>
    /// <param name="changesMessage">The message that will be raised if the user navigates away from the page.</param>
    public static void AssignCheckChangesScript(Page page, string changesMessage)
    {
        // Sets up the flag, script file and submit hook before wiring onbeforeunload.
        CommonScript(page, false, false);

        //register js message for menu lock
        if (!page.ClientScript.IsClientScriptBlockRegistered("monitorLockedPagesAssignment"))
        {
            page.ClientScript.RegisterClientScriptBlock(typeof(Page), "monitorLockedPagesAssignment", "\r\n" +
                "window.onbeforeunload = confirmC;\r\n" +
                "function confirmC()\r\n" + "{" + "\r\n" +
                "\tif (!checkValues())\r\n" +
                "\t\treturn confirmCloseChangesLocked('" + HttpUtility.JavaScriptStringEncode(changesMessage) + "', '', false);\r\n" +
                "}" + "\r\n", true);
        }            
    }

    /// <summary>
    /// Unlike the other method, this one always asks before leaving; its key is spelled apart from
    /// the other one, so both blocks can be added to one page.
    /// </summary>
    public static void AssignLockedPagesScript(Page page, bool unsavedChanges, bool callAjaxOnSubmit, string changesMsg, string lockedMsg)
    {
        CommonScript(page, unsavedChanges, callAjaxOnSubmit);

        //register js message for menu lock
        if (!page.ClientScript.IsClientScriptBlockRegistered("monitorLockePagesAssignment"))
        {
            page.ClientScript.RegisterClientScriptBlock(typeof(Page), "monitorLockePagesAssignment", "\r\n" +
                "window.onbeforeunload = confirmC;\r\n" +
                "function confirmC()\r\n" + "{" + "\r\n" +
                "\treturn confirmCloseChangesLocked(\"" + HttpUtility.JavaScriptStringEncode(changesMsg) + "\", \"" + HttpUtility.JavaScriptStringEncode(lockedMsg) + "\", true);\r\n" +
                "}" + "\r\n", true);
        }
        
    }

    private static void CommonScript(Page page, bool unsavedChanges, bool callAjaxOnSubmit)
    {
        // Registering when the key is already taken does nothing, so the first value set for this
        // request wins.
        if (unsavedChanges)
        {
            //register flag 
            page.ClientScript.RegisterClientScriptBlock(typeof(Page), "registerFlag", "var unsavedChanges = true;", true);
        }
        //register flag if necessary
        else
        {
            if (!page.ClientScript.IsClientScriptBlockRegistered("registerFlag"))
            {
                // After a postback the page is treated as changed from the start, so leaving asks
                // first.
                if (!page.IsPostBack)
                {
                    page.ClientScript.RegisterClientScriptBlock(typeof(Page), "registerFlag", "var unsavedChanges = false;", true);
                }
                else
                {
                    page.ClientScript.RegisterClientScriptBlock(typeof(Page), "registerFlag", "var unsavedChanges = true;", true);
                }
            }
        }

        page.ClientScript.RegisterClientScriptResource(typeof(MonitorChanges), "Telerik.Cms.Web.UI.Resources.monitorChanges.js");

       // A submit clears needToConfirm so posting the form does not bring up the leave warning.
       if (!page.ClientScript.IsOnSubmitStatementRegistered("beforeSubmitStatement"))
       {
           if (callAjaxOnSubmit)
           {
               page.ClientScript.RegisterOnSubmitStatement(typeof(Page), "beforeSubmitStatement", "callAjaxFunc=false;needToConfirm=false;");
           }
           else
           {
               page.ClientScript.RegisterOnSubmitStatement(typeof(Page), "beforeSubmitStatement", "needToConfirm=false;");
           }
        }
    }

    /// <summary>
    /// This function add event to fire when user clicks Save Changes button. 
    /// This event set needToConfirm var in javascript to false, this avoid user confirmation while saving changes.
    /// </summary>
    /// <param name="wc">Button control.</param>
    public static void BypassModifiedMethod(WebControl wc)
    {
        // The bypass runs before any existing onclick script, which is kept after it.
        wc.Attributes["onclick"] = "javascript:" + GetBypassModifiedMethodScript() + wc.Attributes["onclick"];
    }

    /// <summary>
    /// This function add event to fire when user clicks Save Changes button. 
    /// This event set needToConfirm var in javascript to false, this avoid user confirmation while saving changes.
    /// </summary>
    /// <param name="wc">Button control.</param>
    public static void BypassModifiedMethod(HtmlControl wc)
    {
        wc.Attributes["onclick"] = "javascript:" + GetBypassModifiedMethodScript() + wc.Attributes["onclick"];
    }

    /// <summary>
    /// This method determinates which kind of button will be used html control or webControl.
    /// </summary>
    /// <param name="btn">Button control.</param>
    public static void BypassButtons(IButtonControl btn)
    {
        // HtmlControl is checked first; controls of any other kind are left unchanged.
        if (btn is HtmlControl)
        {
            BypassModifiedMethod((HtmlControl)btn);
        }
        else if (btn is WebControl)
        {
            MonitorChanges.BypassModifiedMethod((WebControl)btn);
        }
    }
    
    protected static string GetBypassModifiedMethodScript()
    {
        return "needToConfirm = false;";
    }
}
