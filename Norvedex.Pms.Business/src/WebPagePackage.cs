/*
 * Packages a template page as its HTML plus maps of images, icons, stylesheets and background
 * images, each keyed by string and holding raw bytes. Packages are built from a URI or HTML text
 * through Norvedex.Common.HtmlDocument, while the HtmlDocument alias refers to the HtmlParser type
 * used for element queries and reserialization. StoreLocal drives the main flow. It fetches images
 * if none are held, swaps the placeholder image for CustomTemplateFormToken and neutralizes
 * mouseover handlers unless they are allowed. It then saves template.html with its resources and
 * cuts the saved page into header, body-top, body-bottom and body-tag text files around the token.
 * Static helpers fetch remote text, images and files, and the whole instance can be zipped and
 * unzipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;

using Norvedex.Common;
using Norvedex.Common.HtmlParser;
using HtmlDocument = Norvedex.Common.HtmlParser.HtmlDocument;

namespace Norvedex.Pms.Business
{
  [Serializable]
  public class WebPagePackage
  {
    /// <summary>
    /// Marker that takes the place of the placeholder image. The body is split on it into top and
    /// bottom sections, and preview.html swaps it for an img tag.
    /// </summary>
    public const string CustomTemplateFormToken = "##MelleRixGTBookingEngine##";
    public const string PreviewImageName = "BE-Template-Placeholder.png";
    public const int PreviewImageHeight = 600;
    public const int PreviewImageWidth = 600;
    /// <summary>
    /// Class name, used as the log context that methods below push.
    /// </summary>
    private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
    /// <summary>
    /// Placeholder rendered as PNG, shared by all instances and filled on the first read of
    /// PreviewImageBytes.
    /// </summary>
    private static byte[] _previewImageBytes = null;
    private bool _mouseOversAllowed;
    private Uri _origin;
    private Dictionary<string, byte[]> _images;
    private Dictionary<string, byte[]> _backgroundImages;
    private Dictionary<string, byte[]> _icons;
    private Dictionary<string, byte[]> _stylesheets;
    private string _html;
    private double _templateID;
    private bool _isValidated;
    /// <summary>
    /// Built once from the embedded resource; IsPreviewImage compares candidate bytes against this
    /// array.
    /// </summary>
    public static byte[] PreviewImageBytes
    {
      get
      {
        if (_previewImageBytes == null)
        {
          _previewImageBytes = MakePreviewImage().Value;
        }
        return _previewImageBytes;
      }
    }
    /// <summary>
    /// Protected so that instances come from the New and FromHtml factories.
    /// </summary>
    protected WebPagePackage() { }
    public static WebPagePackage New()
    {
      return new WebPagePackage();
    }
    /// <summary>
    /// Origin is set before Initialize, which then overwrites it with the document's own Origin.
    /// </summary>
    public static WebPagePackage New(Uri origin)
    {
      var page = New();
      page.Origin = origin;
      var html = Norvedex.Common.HtmlDocument.Create(origin, "template.html");
      page.Initialize(html);
      return page;
    }
    /// <summary>
    /// Only Html is set. The resource maps start empty through their lazy getters, and Origin stays
    /// null.
    /// </summary>
    public static WebPagePackage FromHtml(string html)
    {
      if (string.IsNullOrEmpty(html))
        throw new ArgumentNullException("html");

      return new WebPagePackage { Html = html };
    }
    /// <summary>
    /// Unlike New(Uri), this assigns Origin after Initialize, so the caller's origin wins over the
    /// one the document reports.
    /// </summary>
    public static WebPagePackage New(string html, Uri origin)
    {
      if (string.IsNullOrEmpty(html))
        throw new ArgumentNullException("html");
      var page = New();
      var doc = Norvedex.Common.HtmlDocument.Create(html, origin, "template.html");
      page.Initialize(doc);
      page.Origin = origin;
      return page;
    }
    /// <summary>
    /// Copies the document's resource maps, HTML and origin into this package.
    /// </summary>
    public void Initialize(Norvedex.Common.HtmlDocument doc)
    {
      Images = doc.Images;
      Icons = doc.Icons;
      Stylesheets = doc.Stylesheets;
      BackgroundImages = doc.BackgroundImages;

      Html = doc.html;
      Origin = doc.Origin;
    }
    public bool MouseoversAllowed
    {
      get { return _mouseOversAllowed; }
      set { _mouseOversAllowed = value; }
    }
    public Uri Origin
    {
      get { return _origin; }
      set { _origin = value; }
    }
    /// <summary>
    /// The four map getters never return null: a null field, including one set to null, is replaced
    /// with an empty dictionary on the next read.
    /// </summary>
    public Dictionary<string, byte[]> Images
    {
      get
      {
        if (_images == null)
          _images = new Dictionary<string, byte[]>();
        return _images;
      }
      set { _images = value; }
    }
    public Dictionary<string, byte[]> BackgroundImages
    {
      get
      {
        if (_backgroundImages == null)
          _backgroundImages = new Dictionary<string, byte[]>();
        return _backgroundImages;
      }
      set { _backgroundImages = value; }
    }
    public Dictionary<string, byte[]> Icons
    {
      get
      {
        if (_icons == null)
          _icons = new Dictionary<string, byte[]>();
        return _icons;
      }
      set { _icons = value; }
    }
    public Dictionary<string, byte[]> Stylesheets
    {
      get
      {
        if (_stylesheets == null)
          _stylesheets = new Dictionary<string, byte[]>();
        return _stylesheets;
      }
      set { _stylesheets = value; }
    }
    public string Html
    {
      // Null reads back as an empty string, so the regex and parser calls below never receive
      // null.
      get { return _html ?? string.Empty; }
      set { _html = value; }
    }
    public double TemplateID
    {
      get { return _templateID; }
      set { _templateID = value; }
    }
    public bool IsValidated
    {
      get { return _isValidated; }
      set { _isValidated = value; }
    }
    public bool ContainsMouseovers
    {
      get
      {
        // This is a case-insensitive text search, so the attribute names also count when they
        // appear in scripts or plain text.
        return Regex.IsMatch(Html, "onmouseover|onmouseout", RegexOptions.IgnoreCase);
      }
    }
    static byte[] GetUriBytes(Uri uri)
    {
      byte[] fileBytes;
      // Local files are read directly only for loopback file URIs that exist; everything else goes
      // through WebClient.
      if (uri.IsFile && uri.IsLoopback && File.Exists(uri.LocalPath))
        fileBytes = Lib.ReadBinaryFile(uri.LocalPath);
      else
        using (var client = new WebClient())
        {

          fileBytes = client.DownloadData(uri);

        }

      return fileBytes;
    }

    public static string RetrieveUriText(string uri)
    {
      // Uses a default timeout of 30 seconds.
      return RetrieveUriText(uri, 30000);
    }
    public static System.Drawing.Bitmap RetrieveUriImage(string uri, int timeout)
    {
      if (string.IsNullOrEmpty(uri))
        throw new ArgumentNullException("uri");

      // The timeout is in milliseconds; -1 means no timeout, and any other negative value is
      // rejected.
      if (timeout < 0 && timeout != -1)
        throw new ArgumentOutOfRangeException("timeout", timeout, "request timeout must be nonnegative integer or -1");

      System.Net.WebRequest request = System.Net.WebRequest.Create(uri);
      request.Timeout = timeout;
      var response = request.GetResponse();
      
      return new Bitmap(response.GetResponseStream());
    }
    public static string RetrieveUriText(string uri, int timeout)
    {
      if (string.IsNullOrEmpty(uri))
        throw new ArgumentNullException("uri");

      if (timeout < 0 && timeout != -1)
        throw new ArgumentOutOfRangeException("timeout", timeout, "request timeout must be nonnegative integer or -1");

      System.Net.WebRequest request = System.Net.WebRequest.Create(uri);
      request.Timeout = timeout;
      var response = request.GetResponse();
      var reader = new StreamReader(response.GetResponseStream());
      return reader.ReadToEnd();
    }

    public static string GetMimeType(string uri)
    {
      if (uri == null)
        throw new ArgumentNullException("uri");

      // The extension is whatever follows the last dot, matched without regard to case. For
      // example, " logo.JPG " gives image/jpeg, and a name with no dot is matched as a whole.
      // "a.png?v=2" ends in "png?v=2" and so falls to text/plain.
      var parts = uri.Trim().Split('.');
      string last = parts[parts.GetUpperBound(0)];
      switch (last.ToUpper())
      {
        case "ICO":
          return "image/x-icon";
        case "JPEG":
        case "JPG":
          return "image/jpeg";
        case "GIF":
          return "image/gif";
        case "PNG":
          return "image/x-png";
        case "RTF":
          return "text/richtext";
        case "HTML":
        case "HTM":
          return "text/html";
        case "JS":
          return "text/javascript";
        case "CSS":
          return "text/css";
        default:
          return "text/plain";
      }
    }

    public static bool DownloadUri(string uri, string localFolder)
    {
      return DownloadUri(uri, localFolder, 30000);
    }
    public static bool DownloadUri(string uri, string localFolder, int timeout)
    {
      return DownloadUri(uri, localFolder, "template.html", timeout);
    }

    /// <summary>
    /// Any exception from the download, including a bad URI or an unwritable path, yields false
    /// instead of propagating. A null fileName falls back to template.html inside localFolder.
    /// </summary>
    public static bool DownloadUri(string uri, string localFolder, string fileName, int timeout)
    {
      if (string.IsNullOrEmpty(uri))
        throw new ArgumentNullException("uri");
      if (string.IsNullOrEmpty(localFolder))
        throw new ArgumentNullException("localFolder");

      string localPath = Path.Combine(localFolder, (fileName ?? "template.html"));

      try
      {
        using (WebClient client = new WebClient())
        {
          client.DownloadFile(uri, localPath);
        }
        return true;
      }
      catch (Exception) { return false; }
    }
    /// <summary>
    /// Downloads every img src in html and returns the bytes keyed by the src text exactly as
    /// written, so the keys match the markup. Sources that fail to resolve, are disallowed or fail
    /// to download are logged and left out, so the map may be partial.
    /// </summary>
    public static Dictionary<string, byte[]> RetrieveImageMap(string html, Uri origin)
    {
      using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
      {
        if (string.IsNullOrEmpty(html))
          throw new ArgumentNullException("html");
        if (origin == null)
          throw new ArgumentNullException("origin");

        string[] imageSources = FindImageSources(html);

        var imageMap = new Dictionary<string, byte[]>();

        foreach (var source in imageSources)
        {
          // A duplicate src value is fetched only once.
          if (imageMap.ContainsKey(source))
            continue;

          try
          {
            Uri uri = null;
            // new Uri throws for relative text, so relative sources are resolved against origin in
            // the catch.
            try
            {
              uri = new Uri(source);
            }
            catch (Exception)
            {
              uri = new Uri(origin, source);
            }
            if (!uri.IsAbsoluteUri)
              uri = new Uri(origin, source);

            if (!IsImageSourceAllowed(uri, origin))
            {
              Log.WarnFormat("Skipping image '{0}' with unsupported location for base '{1}'", source, origin.AbsoluteUri);
              continue;
            }

            byte[] fileBytes = GetUriBytes(uri);
            // Empty downloads are dropped.
            if (fileBytes != null && fileBytes.Length > 0)
              if (!imageMap.ContainsKey(source))
                imageMap.Add(source, fileBytes);
          }
          catch (Exception ex)
          {
            Log.WarnFormat("Unable to retrieve image bytes for '{0}' using base '{1}'", source, origin.AbsoluteUri);
            
            Log.Error(String.Format("{0} while retrieving image map using Origin={1}, HTML:\n{2}", ex.GetType().Name, origin, html), ex);
          }
        }

        return imageMap;
      }
    }

    /// <summary>
    /// File URIs are allowed only when the origin is itself an absolute file URI. Otherwise only
    /// http and https pass, so schemes such as ftp or data are skipped.
    /// </summary>
    private static bool IsImageSourceAllowed(Uri uri, Uri origin)
    {
      if (uri.IsFile)
        return origin.IsAbsoluteUri && origin.IsFile;
      return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
    }

    /// <summary>
    /// Overwrites any existing file; it either returns true or throws.
    /// </summary>
    public static bool StoreText(string text, string localPath)
    {
      if (text == null)
        throw new ArgumentNullException("text");
      if (string.IsNullOrEmpty(localPath))
        throw new ArgumentNullException("localPath");

      using (var sw = File.CreateText(localPath))
      {
        sw.Write(text);
      }

      return true;
    }
    public static bool StoreImage(System.Drawing.Bitmap image, string path)
    {
      if (image == null)
        throw new ArgumentNullException("image");
      if (string.IsNullOrEmpty(path))
        throw new ArgumentNullException("path");

      // A string Tag makes path a folder and the Tag the file name; without one, path is the full
      // file name.
      if (image.Tag != null && image.Tag is string)
        image.Save(Path.Combine(path, (image.Tag as string)));
      else
        image.Save(path);

      return true;
    }
    public static bool StoreImages(IDictionary<string, System.Drawing.Bitmap> images, string localPath)
    {
      if (images == null)
        throw new ArgumentNullException("images");
      if (string.IsNullOrEmpty(localPath))
        throw new ArgumentNullException("localPath");

      // StoreImage returns true or throws, so the result is true unless an exception escapes. Each
      // untagged image is saved to localPath itself.
      int preserved = 0;
      foreach (var image in images)
        if (StoreImage(image.Value, localPath))
          preserved++;

      return (preserved == images.Count);
    }
    public bool StoreLocal(DirectoryInfo folder, bool storePreview, bool retainWhitespace)
    {
      return StoreLocal(folder, null, storePreview, retainWhitespace);
    }
    /// <summary>
    /// Changes Html along the way, and the edits stay on the package: the placeholder image becomes
    /// the token, and handlers are rewritten unless MouseoversAllowed. The folder must already
    /// exist, because File.CreateText does not create directories.
    /// </summary>
    public bool StoreLocal(DirectoryInfo folder, string virtualFolder, bool storePreview, bool retainWhitespace)
    {
      // Images must be loaded before ReplacePreviewImage runs, because it looks for the
      // placeholder among them.
      if (Images == null || Images.Count == 0)
        Images = RetrieveImageMap(Html, Origin);
      ReplacePreviewImage(retainWhitespace);

      if (!MouseoversAllowed)
        DisableMouseovers(retainWhitespace);

      // The HTML is written first so that HtmlDocument can load it from disk and SaveAs can write
      // it back with the resource maps and the optional virtualFolder.
      string path = Path.Combine(folder.FullName, "template.html");
      using (var sr = File.CreateText(path))
      {
        sr.Write(Html);


      }

      var doc = new Norvedex.Common.HtmlDocument(path);
      doc.Images = Images;
      doc.Stylesheets = Stylesheets;
      doc.Icons = Icons;
      doc.BackgroundImages = BackgroundImages;

      doc.SaveAs(path, virtualFolder);

      // The sections are cut from the saved file rather than from Html, so they reflect whatever
      // SaveAs wrote.
      var local = new Norvedex.Common.HtmlDocument(path);

      using (var sw = File.CreateText(Path.Combine(folder.FullName, "HeaderSection.txt")))
      {
        sw.Write(GetHeaderSection(local.html, retainWhitespace));
      }
      using (var sw = File.CreateText(Path.Combine(folder.FullName, "BodyTopSection.txt")))
      {
        // The body top and bottom are the parts before and after the token. Without a token in the
        // body, the top holds the whole body and the bottom is empty.
        sw.Write(GetBodyTopSection(local.html, retainWhitespace));
      }
      using (var sw = File.CreateText(Path.Combine(folder.FullName, "BodyBottomSection.txt")))
      {
        sw.Write(GetBodyBottomSection(local.html, retainWhitespace));
      }
      using (var sw = File.CreateText(Path.Combine(folder.FullName, "BodyTag.txt")))
      {
        sw.Write(GetBodyTag(local.html));
      }
      if (storePreview)
      {
        StorePreview(folder);
      }

      return true;
    }
    /// <summary>
    /// Only elements carrying onmouseover are visited, so an element with only onmouseout keeps
    /// that handler. Both handlers are replaced with a script that only returns true, and Html
    /// becomes the reserialized document.
    /// </summary>
    private void DisableMouseovers(bool retainWhitespace)
    {
      var doc = HtmlDocument.Create(Html, retainWhitespace);

      var nodes = doc.GetElementsContainingAttribute("onmouseover");
      foreach (var node in nodes)
      {
        if (node.Attributes["onmouseover"] != null)
          node.Attributes["onmouseover"].Value = "return true;";

        if (node.Attributes["onmouseout"] != null)
          node.Attributes["onmouseout"].Value = "return true;";
      }
      Html = doc.HTML;
    }
    /// <summary>
    /// Does nothing when no placeholder entry is found among Images. Otherwise it locates the first
    /// img whose src contains that entry's key, ignoring case. Every occurrence of that img's
    /// serialized markup in the reserialized HTML is then replaced by the token.
    /// </summary>
    public void ReplacePreviewImage(bool retainWhitespace)
    {
      var keyPair = GetPreviewImagePair();
      if (!string.IsNullOrEmpty(keyPair.Key))
      {
        HtmlDocument doc = HtmlDocument.Create(Html, retainWhitespace);
        var images = doc.GetElementsByType("img");

        foreach (HtmlElement img in images)
        {
          var src = img.Attributes["src"];
          if (src != null && src.Value.ToString().ToLowerInvariant().Contains(keyPair.Key.ToLowerInvariant()))
          {
            var nodeText = (img as HtmlNode).HTML;
            string[] splitHtml = SplitHtml(doc.HTML, nodeText);
            string newHtml = string.Join(CustomTemplateFormToken, splitHtml);
            Html = newHtml;
            break;
          }
        }
      }
    }
    public KeyValuePair<string, byte[]> GetPreviewImagePair()
    {
      return GetPreviewImagePair(Images);
    }
    public KeyValuePair<string, byte[]> GetPreviewImagePair(Dictionary<string, byte[]> imageList)
    {
      // The default pair has a null key and a null value, which callers detect by testing the key
      // with IsNullOrEmpty.
      KeyValuePair<string, byte[]> pair = new KeyValuePair<string, byte[]>();
      foreach (var entry in imageList)
      {

        // An entry matches by file name or by byte-for-byte equality with the placeholder, so a
        // renamed copy is still found. The first match in enumeration order wins.
        if (entry.Key.ToLower().Contains(PreviewImageName.ToLower()) || WebPagePackage.IsPreviewImage(entry.Value))
        {
          pair = entry;
          break;
        }
      }
      return pair;
    }
    /// <summary>
    /// Writes preview.html with the token replaced by a 600 by 600 img that points into
    /// preview_files. It then saves the page with the resources plus the placeholder bytes under
    /// that same relative path. A SaveAs failure is logged and returns false, and the
    /// DisableMouseovers call also rewrites Html on the package.
    /// </summary>
    public bool StorePreview(DirectoryInfo folder)
    {
      var path = Path.Combine(folder.FullName, "preview.html");

      var previewImageName = PreviewImageName;
      if (!MouseoversAllowed)
        DisableMouseovers(true);

      using (var sr = File.CreateText(path))
      {
        sr.Write(Regex.Replace(Html, CustomTemplateFormToken, string.Format("<img src='{0}' width='600' height='600' alt='MelleRix Booking Engine Preview' />", "preview_files/" + previewImageName)));
      }
      var preview = WebPagePackage.MakePreviewImage();
      var doc = new Norvedex.Common.HtmlDocument(path);
      doc.Images = Images;
      doc.Images["preview_files/" + preview.Key] = preview.Value;
      doc.Icons = Icons;
      doc.Stylesheets = Stylesheets;
      doc.BackgroundImages = BackgroundImages;
      try
      {
        doc.SaveAs(path);
      }
      catch (Exception ex)
      {
        Log.ErrorFormat("Error when trying to preview BE Custom Template. Ex: {0}", ex.Message);
        return false;
      }
      return true;
    }
    /// <summary>
    /// Hands the whole instance, resource maps included, to Lib.ZipSerialize.
    /// </summary>
    public byte[] Zip()
    {
      return Lib.ZipSerialize(this);
    }
    public static WebPagePackage Unzip(byte[] bytes)
    {
      if (bytes == null)
        throw new ArgumentNullException("bytes");

      // The as cast yields null rather than an exception when the payload is not a WebPagePackage.
      return Lib.ZipDeserialize(bytes) as WebPagePackage;
    }
    public static string[] SplitHtml(string html, string token)
    {
      if (string.IsNullOrEmpty(html))
        throw new ArgumentNullException("html");

      if (string.IsNullOrEmpty(token))
        throw new ArgumentNullException("token");

      // The token is escaped so that it matches literally. Splitting "a<img/>b" on "<img/>" gives
      // "a" and "b", and a token that does not occur gives a one-element array holding all of
      // html.
      return Regex.Split(html, Regex.Escape(token));
    }
    public static Uri ParseUri(string uriString)
    {
      if (string.IsNullOrEmpty(uriString))
        throw new ArgumentNullException("uriString");

      Uri uri;
      // Only absolute URIs pass; "images/x.png" or malformed text gives null.
      bool isValid = Uri.TryCreate(uriString, UriKind.Absolute, out uri);
      if (!isValid)
        return null;

      return uri;
    }
    public static string[] FindImageTags(string html)
    {
      if (string.IsNullOrEmpty(html))
        throw new ArgumentNullException("html");

      var doc = HtmlDocument.Create(html);
      var images = doc.GetElementsByType("img");

      List<string> imageSources = new List<string>();

      // Each entry is the img element's serialized markup, not just its src.
      foreach (HtmlElement image in images)
        imageSources.Add((image as HtmlNode).HTML);

      return imageSources.ToArray();
    }
    /// <summary>
    /// Returns the first img whose src contains the placeholder name, ignoring case, or null if
    /// there is none.
    /// </summary>
    public static HtmlElement FindPreviewImage(string html)
    {
      HtmlElement previewImage = null;
      var doc = HtmlDocument.Create(html, true);
      var images = doc.GetImageNodes();
      var previewName = PreviewImageName.ToLowerInvariant();
      foreach (HtmlElement imgNode in images)
      {
        var currentImgSrc = imgNode.Attributes["src"].Value.ToLowerInvariant();
        if (currentImgSrc.Contains(previewName))
        {
          previewImage = imgNode;
          break;
        }
      }
      return previewImage;
    }
    public static KeyValuePair<string, byte[]> MakePreviewImage()
    {
      KeyValuePair<string, byte[]> retVal;
      // Renders the embedded placeholder bitmap to PNG bytes keyed by PreviewImageName.
      using (Bitmap bmp = Norvedex.Pms.Business.Resources.Images.BE_Template_Placeholder)
      {
        using (MemoryStream ms = new MemoryStream())
        {
          bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
          byte[] bytes = ms.ToArray();
          retVal = new KeyValuePair<string, byte[]>(PreviewImageName, bytes);
        }
      }
      return retVal;
    }
    public static string[] FindImageSources(string html)
    {
      if (string.IsNullOrEmpty(html))
        throw new ArgumentNullException("html");

      var doc = HtmlDocument.Create(html);
      var images = doc.GetElementsByType("img");

      List<string> imageSources = new List<string>();

      // img elements without a src are skipped, and duplicates are kept in document order.
      foreach (HtmlElement image in images)
      {
        var src = image.Attributes["src"];
        if (src != null)
          imageSources.Add(src.Value);
      }

      return imageSources.ToArray();
    }
    public string GetBodyTag()
    {
      return GetBodyTag(Html);
    }
    public static string GetBodyTag(string html)
    {
      string result = "";
      if (!string.IsNullOrEmpty(html))
      {
        // Returns the first opening body tag verbatim, attributes included, in any letter case. An
        // unsuccessful Match has an empty Value, so a page with no body tag gives an empty string.
        Match match = Regex.Match(html, @"(?<BodyTag>\<body[^>]*\>)", RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
        if (match != null)
          result = match.Value;
      }
      return result;
    }
    public HtmlNodeCollection GetHeaderElements()
    {
      return GetHeaderElements(Html);
    }
    /// <summary>
    /// Returns the child nodes of the first head element; parse errors are logged and turn into an
    /// empty collection.
    /// </summary>
    public static HtmlNodeCollection GetHeaderElements(string html)
    {
      using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
      { 
      HtmlNodeCollection formatted = null;
      try
      {
        var doc = HtmlDocument.Create(html);
        if (doc != null)
        {
          var head = doc.GetElementsByType("head")[0];
          if (head != null)
            return head.Nodes;
        }
      }
      catch (Exception ex)
      {
        Log.ErrorFormat("Unable to retrieve header tags from html:{0}{1}{0}Exception: {0}{2}", 
          Environment.NewLine, html, Environment.NewLine, ex);
      }

      return formatted ?? new HtmlNodeCollection();
      }
    }
    public static List<HtmlElement> FindCssNodes(string html)
    {
      HtmlDocument doc = HtmlDocument.Create(html, true);
      return doc.GetCssLinkNodes();
    }

    public string GetHeaderSection(bool retainWhitespace)
    {
      return GetHeaderSection(Html, retainWhitespace);
    }
    /// <summary>
    /// Returns the inner markup of the first head element, or an empty string when the document has
    /// no head.
    /// </summary>
    public static string GetHeaderSection(string html, bool retainWhitespace)
    {
      string formatted = string.Empty;
      var doc = HtmlDocument.Create(html, retainWhitespace);
      var head = doc.GetElementsByType("head");
      if (head != null && head.Count > 0)
        formatted = head[0].Nodes.ToString();

      return formatted;
    }

    public string GetBodyTopSection(bool retainWhitespace)
    {
      return GetBodyTopSection(Html, retainWhitespace);
    }
    public static string GetBodyTopSection(string html, bool retainWhitespace)
    {
      return GetBodySection(html, WebPagePackage.CustomTemplateFormToken, 0, retainWhitespace);
    }

    public string GetBodySection(string token, int part, bool retainWhitespace)
    {
      return GetBodySection(Html, token, part, retainWhitespace);
    }
    /// <param name="part">What chunk of html to return, zero based, after splitting into pieces based on the specified token.</param>
    public static string GetBodySection(string html, string token, int part, bool retainWhitespace)
    {
      // part chooses a piece after the body's inner markup is split on token; an index past the
      // last piece, or any parse failure, gives an empty string. Example: a body of "a X b" with
      // token "X" gives "a " for part 0 and " b" for part 1.
      using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
      { 
      if (part < 0)
        throw new ArgumentOutOfRangeException("part", 
          "part must be 0 or more (it's the index into an array)");

      string formatted = null;
      try
      {
        var doc = HtmlDocument.Create(html, retainWhitespace);
        var body = doc.GetElementsByType("body")[0];
        if (body != null)
        {
          var bodyText = body.Nodes.ToString();

          var parts = SplitHtml(bodyText, token);

          if (part < parts.Length)
            formatted = parts[part];
        }
      }
      catch (Exception ex)
      {
        Log.Error(String.Format("{0}: Unable to retrieve requested section {1} of body html using token {2}.  Contents of HTML:{3}{4}",
          ex.GetType().Name, part, token, Environment.NewLine, html), ex);
      }

      return formatted ?? string.Empty;
      }
    }

    public string GetBodyBottomSection(bool retainWhitespace)
    {
      return GetBodyBottomSection(Html, retainWhitespace);
    }
    public static string GetBodyBottomSection(string html, bool retainWhitespace)
    {
      // Returns only part 1, so content after a second token lands in part 2, which neither
      // section returns.
      return GetBodySection(html, WebPagePackage.CustomTemplateFormToken, 1, retainWhitespace);
    }
    /// <summary>
    /// True only for an array of the same length as the cached placeholder PNG with every byte
    /// equal.
    /// </summary>
    public static bool IsPreviewImage(byte[] bytes)
    {
      bool same = true;
      if (WebPagePackage.PreviewImageBytes.Length == bytes.Length)
      {
        for (int i = 0; i < WebPagePackage.PreviewImageBytes.Length; i++)
        {
          if (WebPagePackage.PreviewImageBytes[i] != bytes[i])
          {
            same = false;
          }
        }
      }
      else { same = false; }
      return same;
    }
  }
}
