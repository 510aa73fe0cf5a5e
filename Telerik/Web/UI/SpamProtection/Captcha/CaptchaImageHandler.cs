using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web.UI;
using System.Web.Caching;

namespace Telerik.Web.UI.SpamProtection.Captcha
{
  #region CaptchaImageHandler
  /// <summary>
  /// HTTP Handler used to serialize the captcha image to the client.
  /// </summary>
  public class CaptchaImageHandler : IHttpHandler
  {
    #region Public methods
    public void ProcessRequest(HttpContext context)
    {
      HttpApplication app = context.ApplicationInstance;
      string guid = app.Request.QueryString["guid"];
      CaptchaImage ci = null;
      // A missing guid gives null, which passes this check; Cache.Get then throws and the catch
      // answers 404. An empty guid writes nothing here.
      if (guid != string.Empty)
      {
        // 
        // Protect with try/catch in case the object is faked
        //
        try
        {
          // The cast also fails, and the catch answers 404, when the key holds another object,
          // such as the "BotGuid" string from BotTrapLinkHandler.
          ci = (CaptchaImage)HttpRuntime.Cache.Get(guid);
        }
        catch
        {
          app.Response.StatusCode = 404;
          context.ApplicationInstance.CompleteRequest();
          return;
        }

        if (ci == null)
        {
          //
          // Return an empty gray square in case the image has been cleared from the cache
          //
          Brush grayBrush = Brushes.Gray;
          // The client gets a 50x50 GIF placeholder with status 200 rather than an error.
          Bitmap errorImage = new Bitmap(50, 50);
          Graphics errorGraphics = Graphics.FromImage(errorImage);
          GraphicsUnit unit = GraphicsUnit.Pixel;
          errorGraphics.FillRectangle(grayBrush, errorImage.GetBounds(ref unit));
          errorGraphics.Dispose();

          errorImage.Save(app.Context.Response.OutputStream, ImageFormat.Gif);
          errorImage.Dispose();  

          app.Response.ContentType = "image/gif";
        }
        else
        {
          Bitmap bitmap = ci.RenderImage();
          bitmap.Save(app.Context.Response.OutputStream, ImageFormat.Jpeg);
          bitmap.Dispose();

          app.Response.ContentType = "image/jpeg";
        }
        app.Response.StatusCode = 200;
        context.ApplicationInstance.CompleteRequest();
      }
    }
    #endregion

    #region Public properties
    /// <summary>
    /// Reusable
    /// </summary>
    public bool IsReusable
    {
      get { return true; }
    }
    #endregion
  }
  #endregion
}
