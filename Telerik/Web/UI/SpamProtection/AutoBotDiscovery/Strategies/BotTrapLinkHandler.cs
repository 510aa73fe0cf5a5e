using System;
using System.Web;

namespace Telerik.Web.UI.SpamProtection.AutoBotDiscovery.Strategies
{
  /// <summary>
  /// This handler is responsible for caching the provided guid under the
  /// BotGuid string so that the HiddenLink can determine if render a link.
  /// </summary>
  public class BotTrapLinkHandler : IHttpHandler
  {
    /// IHttpHandler.ProcessRequest implementation
    /// <summary>
    /// The main method that is triggered when a GET request is made to the
    /// specified url. The guid URL param is cached.
    /// </summary>
    /// <param name="context">The current HttpContext</param>
    public void ProcessRequest(HttpContext context)
    {
      // Cache.Add keeps an existing entry under the same key, so repeated requests do not push the
      // five-minute absolute expiry further out.
      HttpApplication app = context.ApplicationInstance;
      string guid = app.Request.QueryString["guid"];

      if (!string.IsNullOrEmpty(guid))
      {
        HttpRuntime.Cache.Add
        (
          guid,
          "BotGuid",
          null,
          DateTime.Now.AddMinutes(5),
          System.Web.Caching.Cache.NoSlidingExpiration,
          System.Web.Caching.CacheItemPriority.Normal,
          null
        );
      }

      // The response is 200 whether or not a guid was given.
      app.Response.StatusCode = 200;
      context.ApplicationInstance.CompleteRequest();
    }

    /// <summary>
    /// IHttpHandler.IsReusable implementation
    /// </summary>
    /// <value>true</value>
    public bool IsReusable
    {
      get { return true; }
    }
  }
}
