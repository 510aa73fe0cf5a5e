using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Cms.Web.UI;

/// <summary>An item with a Guid id, as BaseGuidSelector lists them.</summary>
public class ExampleItem
{
    public ExampleItem(string id, string title)
    {
        Id = new Guid(id);
        Title = title;
    }

    public Guid Id { get; private set; }
    public string Title { get; private set; }
}

/// <summary>The manager that the example's BaseGuidSelector takes its items from.</summary>
public class ExampleItems
{
    public List<ExampleItem> GetItems()
    {
        return new List<ExampleItem>
        {
            new ExampleItem("11111111-1111-1111-1111-111111111111", "Prague"),
            new ExampleItem("22222222-2222-2222-2222-222222222222", "Brno"),
            new ExampleItem("33333333-3333-3333-3333-333333333333", "Ostrava"),
        };
    }
}

/// <summary>A web editor for a URL: a text box that the PropertyEditorDialog shows.</summary>
public class UrlTextEditor : WebUITypeEditor<string>
{
    private TextBox url;

    public override string Title
    {
        get { return "URL"; }
    }

    public override string Value
    {
        get { EnsureChildControls(); return url.Text; }
        set { EnsureChildControls(); url.Text = value; }
    }

    protected override void CreateChildControls()
    {
        url = new TextBox();
        url.ID = "url";
        Controls.Add(url);
    }
}
