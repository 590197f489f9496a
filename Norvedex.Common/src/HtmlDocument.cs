/*
 * Holds an HTML page together with its images, stylesheets, icons and background images, each
 * stored as a byte array keyed by the link text that referenced it. A page is built in one of two
 * ways: from a file on disk plus its sibling "<name>_files" folder, or by parsing HTML and
 * downloading each referenced resource relative to an origin Uri. SaveAs maps each key to
 * "<name>_files/<safe name>", rewrites the matching attributes and CSS url() references, then
 * writes the page followed by the resource files. LinkBase is prefixed to rewritten links and
 * stays set for later saves.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Web;
using System.Text.RegularExpressions;
using System.Net;
using Norvedex.Common.Properties;
using Norvedex.Common.HtmlParser;

namespace Norvedex.Common
{
    /// <summary>
    /// Represends an HtmlDocument with images.
    /// </summary>
    [Serializable]
    public class HtmlDocument : ICloneable
    {
        public string html;
        public string BaseName;
        public string LinkBase;
        public Uri Origin;

        /// <summary>
        /// Resource stores keyed by link text; the properties below replace a store with a new
        /// empty one if it was set to null.
        /// </summary>
        private Dictionary<string, byte[]> images = new Dictionary<string, byte[]>();
        private Dictionary<string, byte[]> stylesheets = new Dictionary<string, byte[]>();
        private Dictionary<string, byte[]> icons = new Dictionary<string, byte[]>();
        private Dictionary<string, byte[]> backgroundImages = new Dictionary<string, byte[]>();

        /// <summary>
        /// Derives the companion resource folder from an HTML path: "C:\docs\page.html" gives
        /// Folder "page_files" and FolderPath "C:\docs\page_files". Init and Delete both use it, so
        /// loading and deleting agree on the folder.
        /// </summary>
        private class ResourceFolderInfo
        {
            public String Folder;
            public string FolderPath;
            public ResourceFolderInfo(string path)
            {
                string dir = Path.GetDirectoryName(path);
                string fileName = Path.GetFileNameWithoutExtension(path);
                this.Folder = fileName + "_files";
                this.FolderPath = dir + Path.DirectorySeparatorChar + this.Folder;
            }
        }

        /// <summary>
        /// Used by Create and Clone, which fill in the fields themselves.
        /// </summary>
        private HtmlDocument(){}

        public HtmlDocument(System.Text.Encoding textEncoding, String path)
        {
            // A null encoding falls back to Windows-1252 for decoding the file's raw bytes.
            System.Text.Encoding encoding = textEncoding ?? System.Text.Encoding.GetEncoding("Windows-1252");
            this.html = encoding.GetString(Lib.ReadBinaryFile(path));
            this.Init(path);
        }

        /// <summary>
        /// Loads resources saved beside the page. Each top-level file in the "_files" folder goes
        /// to Images, Stylesheets or Icons by extension, checked in that order, and other files are
        /// skipped. A missing folder leaves all stores empty, but BaseName is still set to the
        /// folder name.
        /// </summary>
        private void Init(string path)
        {
            ResourceFolderInfo info = new ResourceFolderInfo(path);
            this.BaseName = info.Folder;
            if (!Directory.Exists(info.FolderPath))
                return;

            DirectoryInfo imageDir = new DirectoryInfo(info.FolderPath);
            FileInfo[] files = imageDir.GetFiles();
            string virtualPath;

            foreach (FileInfo fi in files)
            {
                // Path.Combine uses the platform separator, so on Windows a key reads
                // "page_files\logo.png"; GetResourceMap splits on both separators, so the file
                // name is still found.
                virtualPath = Path.Combine(info.Folder, fi.Name);
                if (IsImageFile(fi))
                    this.Images[virtualPath] = Lib.ReadBinaryFile(fi.FullName);
                else if (IsCssFile(fi))
                    this.Stylesheets[virtualPath] = Lib.ReadBinaryFile(fi.FullName);
                else if (IsIconFile(fi))
                    this.Icons[virtualPath] = Lib.ReadBinaryFile(fi.FullName);
            }
        }

        public HtmlDocument(String path)
        {
            this.html = Lib.ReadTextFile(path);
            this.Init(path);
        }

        /// <summary>
        /// Parses the raw HTML and hands off to the parsed-document overload, so every resource it
        /// references is downloaded against origin.
        /// </summary>
        public static HtmlDocument Create(string html, Uri origin, string baseName)
        {
            HtmlParser.HtmlDocument parsedDoc = HtmlParser.HtmlDocument.Create(html, true);
            return HtmlDocument.Create(parsedDoc, origin, baseName);
        }

        public static HtmlDocument Create(Uri origin, string fileName)
        {
            // A null origin yields null rather than a document.
            if (origin == null)
                return null;

            HtmlParser.HtmlDocument parsedDoc = HtmlParser.HtmlDocument.Create(origin, true);
            return HtmlDocument.Create(parsedDoc, origin, fileName);
        }

        /// <summary>
        /// Downloads resources in a set order. url() links in the page text and img src values
        /// merge into Images, where a later fetch with the same key overwrites an earlier one.
        /// Icons, stylesheets and background attributes then replace their stores. Finally, url()
        /// links inside each downloaded stylesheet join Images. An empty fileName becomes
        /// "document.html".
        /// </summary>
        public static HtmlDocument Create(HtmlParser.HtmlDocument parsedDoc, Uri origin, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                fileName = "document.html";

            HtmlDocument doc = new HtmlDocument();
            doc.Origin = origin;
            doc.BaseName = fileName;

            //Get CSS properties defined in the css format and fetch the images since
            //we don't have access to CSS class attributes in HTMLParser
            string html = parsedDoc.HTML;
            // This list download has no error handling, so one url() link that fails to download
            // makes Create throw, whereas element-based downloads skip failures.
            List<string> cssImageList = HtmlDocument.GetCssFormatLinks(html);
            doc.MergeImages(FetchResourceList(cssImageList, origin));
            doc.html = html;

            doc.MergeImages(FetchResourceList(parsedDoc.GetImageNodes(), origin, "src"));
            doc.Icons = FetchResourceList(parsedDoc.GetIconLinkNodes(), origin, "href");
            doc.Stylesheets = FetchResourceList(parsedDoc.GetCssLinkNodes(), origin, "href");
            doc.BackgroundImages = FetchResourceList(parsedDoc.GetNodesWithBackgrounds(), origin, "background");

            //Lastly, let's get any images from our stylesheets
            foreach (KeyValuePair<string, byte[]> kvp in doc.Stylesheets)
            {
                string styles = System.Text.Encoding.UTF8.GetString(kvp.Value);
                List<string> references = HtmlDocument.GetCssFormatLinks(styles);
                Uri newOrigin = new Uri(origin, kvp.Key);
                doc.MergeImages(FetchResourceList(references, newOrigin));
            }

            return doc;
        }
        #region Properties
        /// <summary>
        /// Images is a dictionary of Image objects keyed off their resource names.
        /// </summary>
        public Dictionary<string, byte[]> Images
        {
            get
            {
                // The getter never returns null: a store set to null is replaced by a new empty
                // dictionary on the next read, and the other three properties behave the same way.
                if (this.images == null)
                    this.images = new Dictionary<string, byte[]>();
                return this.images;
            }
            set
            {
                this.images = value;
            }

        }

        public Dictionary<string, byte[]> Stylesheets
        {
            get
            {
                if (this.stylesheets == null)
                    this.stylesheets = new Dictionary<string, byte[]>();
                return this.stylesheets;
            }
            set
            {
                this.stylesheets = value;
            }

        }

        public Dictionary<string, byte[]> Icons
        {
            get
            {
                if (this.icons == null)
                    this.icons = new Dictionary<string, byte[]>();
                return this.icons;
            }
            set
            {
                this.icons = value;
            }

        }

        public Dictionary<string, byte[]> BackgroundImages
        {
            get
            {
                if (this.backgroundImages == null)
                    this.backgroundImages = new Dictionary<string, byte[]>();
                return this.backgroundImages;
            }
            set
            {
                this.backgroundImages = value;
            }

        }
        #endregion

        #region public void method
        /// <summary>
        /// Scans every key because the dictionary compares case-sensitively: "LOGO.png" throws when
        /// "logo.png" exists, while a new name is added.
        /// </summary>
        public void SetImage(string image, byte[] data)
        {
            //Ignore case, but dictionary won't work!
            string upperImg = image.ToUpper();
            foreach (string key in this.Images.Keys)
            {
                if (upperImg == key.ToUpper())
                    throw (new Exception(("Cannot replace existing image")));
            }
            //Adds the new image
            this.Images[image] = data;
        }

        #endregion

        #region ICLoneable Interface
        /// <summary>
        /// Copies the page text, LinkBase and Origin, and gives each resource its own copy of the
        /// byte array, so changing bytes in the clone leaves this document unchanged.
        /// </summary>
        public object Clone()
        {
            HtmlDocument newDoc = new HtmlDocument();
            newDoc.html = this.html;
            newDoc.LinkBase = this.LinkBase;
            newDoc.Origin = this.Origin;
            foreach(KeyValuePair<string, byte[]> kvp in this.Images)
            {
                newDoc.Images[kvp.Key] = (byte[])kvp.Value.Clone();
            }
            foreach(KeyValuePair<string, byte[]> kvp in this.BackgroundImages)
            {
                newDoc.BackgroundImages[kvp.Key] = (byte[])kvp.Value.Clone();
            }
            foreach (KeyValuePair<string, byte[]> kvp in this.Icons)
            {
                newDoc.Icons[kvp.Key] = (byte[])kvp.Value.Clone();
            }
            foreach (KeyValuePair<string, byte[]> kvp in this.Stylesheets)
            {
                newDoc.Stylesheets[kvp.Key] = (byte[])kvp.Value.Clone();
            }
            return newDoc;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Merges an image into the object's images.
        /// </summary>
        /// <param name="path">
        /// The location where it should be found
        /// </param>
        /// <param name="imageBytes"></param>
        public void MergeImage(string path, byte[] imageBytes)
        {
            // Null or empty paths are dropped, and an existing path is overwritten with the new
            // bytes.
            if (!string.IsNullOrEmpty(path))
                this.Images[path] = imageBytes;
        }

        public void MergeImages(Dictionary<string, byte[]> list)
        {
            if (list != null)
            {
                foreach (KeyValuePair<string, byte[]> kvp in list)
                    this.MergeImage(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Returns a dictionary of all the resources linked from the given elements,
        /// fetched off the server
        /// </summary>
        /// <param name="resourceList">Elements we're trying to retrieve resources from</param>
        /// <param name="origin">Base URL used to resolve the links</param>
        /// <param name="linkAttribute">The attribute holding the link</param>
        /// <returns>Dictionary object with resources</returns>
        public static Dictionary<string, byte[]> FetchResourceList(List<HtmlElement> resourceList, Uri origin, string linkAttribute)
        {
            Dictionary<string, byte[]> images = new Dictionary<string, byte[]>();

            // One WebClient serves all downloads in the list.
            using (System.Net.WebClient wc = new System.Net.WebClient())
            {
                HtmlAttribute attribute;
                string rawLink, convertedLink;
                Uri resourceUri;
                byte[] data;

                foreach (HtmlElement nxtImageNode in resourceList)
                {
                    attribute = nxtImageNode.Attributes[linkAttribute];
                    if (attribute != null)
                    {
                        rawLink = attribute.Value;
                        convertedLink = rawLink;
                        // For file origins, "%20" is turned back into a space before resolving, so
                        // "my%20pic.png" loads the file "my pic.png".
                        if (origin.Scheme == "file")
                            convertedLink = rawLink.Replace("%20", " ");

                        resourceUri = new Uri(origin, convertedLink);
                        data = null;
                        try
                        {
                            data = wc.DownloadData(resourceUri);
                            // The key stays the raw attribute text so SaveAs can match it back to
                            // the element. A failed download is skipped, which leaves that link
                            // unchanged on save.
                            images[rawLink] = data;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return images;
        }

        public static byte[] FetchResource(Uri origin, string vpath)
        {
            // Standard Uri resolution applies, so an absolute vpath replaces origin entirely.
            Uri resourceUri = new Uri(origin, vpath);
            return FetchResource(resourceUri);
        }
        public static byte[] FetchResource(Uri origin)
        {
            using (System.Net.WebClient wc = new System.Net.WebClient())
            {
                return wc.DownloadData(origin);
            }
        }
        /// <summary>
        /// Downloads each link without catching errors, so any failure aborts the whole list; a
        /// repeated link overwrites its earlier entry.
        /// </summary>
        public static Dictionary<string, byte[]> FetchResourceList(List<string> links, Uri origin)
        {
            Dictionary<string, byte[]> resources = new Dictionary<string, byte[]>();

            foreach (string link in links)
            {
                resources[link] = FetchResource(origin, link);
            }

            return resources;
        }
        /// <summary>
        /// Deletes the Html and the Images folder.
        /// </summary>
        /// <param name="path">Path to HTML file</param>
        public static void Delete(string path)
        {
            // The HTML file is deleted first; the resource folder is then removed recursively, but
            // only if it exists.
            File.Delete(path);
            ResourceFolderInfo info = new ResourceFolderInfo(path);
            if (Directory.Exists(info.FolderPath))
                Directory.Delete(info.FolderPath, true);
        }

        public void SaveAs(string path, string virtualFolder)
        {
            // An empty virtualFolder keeps the current LinkBase, which stays set on this object
            // for later saves.
            if (!string.IsNullOrEmpty(virtualFolder))
                this.LinkBase = virtualFolder;

            this.SaveAs(path);
        }

        public void SaveAs(string path)
        {
            // With no resources at all, the page text is written as is, without parsing.
            if (this.Images.Count + this.Stylesheets.Count + this.Icons.Count + this.BackgroundImages.Count == 0)
            {
                Lib.WriteTextFile(path, this.html);
                return;
            }

            // Each map turns a resource key into its local link "<name>_files/<safe name>".
            Dictionary<string, string> imageMap = HtmlDocument.GetResourceMap(path, this.Images);
            Dictionary<string, string> cssMap = HtmlDocument.GetResourceMap(path, this.Stylesheets);
            Dictionary<string, string> iconMap = HtmlDocument.GetResourceMap(path, this.Icons);
            Dictionary<string, string> backgroundMap = HtmlDocument.GetResourceMap(path, this.BackgroundImages);

            // Rebasing edits a fresh parse, so this.html keeps its original links and only the
            // written copy changes.
            HtmlParser.HtmlDocument parsedDocument = HtmlParser.HtmlDocument.Create(this.html, true);

            this.RebaseLinks(parsedDocument.GetImageNodes(), imageMap, "src");
            this.RebaseLinks(parsedDocument.GetCssLinkNodes(), cssMap, "href");
            this.RebaseLinks(parsedDocument.GetIconLinkNodes(), iconMap, "href");
            this.RebaseLinks(parsedDocument.GetNodesWithBackgrounds(), backgroundMap, "background");

            // Must run before the resources are written, because it replaces Stylesheets with
            // rewritten bytes. Since it takes imageMap, only image url() links inside sheets
            // change.
            RebaseExternalStylesheetImages(imageMap);

            string updatedHtml = parsedDocument.HTML;
            // Only imageMap is applied to url() links in the page text.
            string cssUpdateHtml = RebaseInlineCssImages(updatedHtml, imageMap);

            // The directory is created before the page is written; the resources follow into the
            // "_files" folder next to it.
            Lib.EnsurePathToFile(path);
            Lib.WriteTextFile(path, cssUpdateHtml);

            PersistResourceList(this.Images, imageMap, path);
            PersistResourceList(this.Icons, iconMap, path);
            PersistResourceList(this.Stylesheets, cssMap, path);
            PersistResourceList(this.BackgroundImages, backgroundMap, path);
        }

        /// <summary>
        /// Writes each mapped resource to the HTML file's directory joined with its map value, e.g.
        /// "C:\out" plus "page_files/a-b.png". Any exception ends the loop for this list and logs
        /// the last file, key and value. It is not rethrown, so SaveAs goes on to the next list.
        /// </summary>
        private static void PersistResourceList(Dictionary<string, byte[]> items, Dictionary<string, string> map, string path)
        {
            string filename = string.Empty;
            string key = string.Empty;
            string value = string.Empty;

            try
            {
                foreach (KeyValuePair<string, string> kvp in map)
                {
                    key = kvp.Key;
                    value = kvp.Value;

                    filename = Path.Combine(new FileInfo(path).DirectoryName, HtmlDocument.MakeUriSafeName(value));
                    Lib.EnsurePathToFile(filename);
                    Lib.WriteBinaryFile(filename, items[key]);
                }
            }
            catch (Exception exp)
            {
                Log.ErrorFormat("Problem persisting files in the temp preview directory. ");
                Log.ErrorFormat("filename: {0}. key: {1}. Value: {2}", filename, key, value);
                Log.ErrorFormat("Exception: {0}", exp.Message);
            }
        }

        /// <summary>
        /// Rewrites raw HTML so that each attribute value written as ='key' or ="key", with exactly
        /// one quote on each side, becomes ="base/value" via MakeLinkPath. Keys are applied one
        /// after another to the running result.
        /// </summary>
        public static string RebaseLinks(string html, string baseOrigin, Dictionary<string, string> map)
        {
            string result = html;

            foreach (KeyValuePair<string, string> link in map)
            {
                result = Regex.Replace(result, "\\=['\"]{1,1}" + link.Key + "['\"]{1,1}", string.Format("=\"{0}\"", HtmlDocument.MakeLinkPath(baseOrigin, link.Value)));
            }

            return result;
        }

        /// <summary>
        /// Rebases img src, css href, and background tags.
        /// </summary>
        /// <param name="elements">List of elements to check</param>
        /// <param name="map">map containing path closets to the doc.</param>
        /// <param name="pathAttribute">The attribute the link will be stored</param>
        private void RebaseLinks(List<HtmlElement> elements, Dictionary<string, string> map, string pathAttribute)
        {
            InsensitiveFilenameComparer comparer = new InsensitiveFilenameComparer();
            HtmlAttribute attribute;
            string currentValue;

            // Elements whose attribute is missing or empty are left alone. Otherwise the first map
            // key that InsensitiveFilenameComparer rates equal sets the attribute to the
            // LinkBase-prefixed map value.
            foreach (HtmlElement element in elements)
            {
                attribute = element.Attributes[pathAttribute];
                if (attribute != null && !string.IsNullOrEmpty(attribute.Value))
                {
                    currentValue = attribute.Value;
                    foreach (KeyValuePair<string, string> kvp in map)
                    {
                        if (comparer.Compare(currentValue, kvp.Key) == 0)
                        {
                            element.Attributes[pathAttribute].Value = HtmlDocument.MakeLinkPath(this.LinkBase, kvp.Value);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebases all the images found in the stylesheets.
        /// </summary>
        private void RebaseExternalStylesheetImages(Dictionary<string, string> map)
        {
            // Builds a new dictionary rather than editing Stylesheets while enumerating it; the
            // sheets are decoded and re-encoded as UTF-8.
            Dictionary<string, byte[]> updateStyleSheetData = new Dictionary<string, byte[]>(this.Stylesheets.Count);

            foreach (KeyValuePair<string, byte[]> kvp in this.Stylesheets)
            {
                string sheetData = System.Text.Encoding.UTF8.GetString(kvp.Value);
                foreach (KeyValuePair<string, string> mapKVP in map)
                {
                    //Get the new virtual path to use.
                    string[] virtualPaths = mapKVP.Value.Split('/');
                    // Sheets are written into the same "_files" folder as the images, so a url()
                    // inside a sheet needs only the file name: "page_files/a-b.png" becomes
                    // "a-b.png".
                    sheetData = this.RebaseCssImageLink(sheetData, mapKVP.Key, virtualPaths[virtualPaths.GetUpperBound(0)]);
                }
                updateStyleSheetData[kvp.Key] = System.Text.Encoding.UTF8.GetBytes(sheetData);
            }
            this.Stylesheets = updateStyleSheetData;
        }

        private string RebaseCssImageLink(string text, string originalLink, string newLink)
        {
            // Regex metacharacters, backslashes included, are escaped so that keys match as
            // literal text in the pattern.
            originalLink = Regex.Escape(originalLink);
            // The pattern is url(, an optional quote, an optional space, the link, an optional
            // quote, an optional space, then ). For example, url('img/a.png') becomes url(a.png),
            // since the replacement drops the quotes.
            string findText = string.Format(@"url\([\""\']?[ ]?{0}[\""\']?[ ]?\)", originalLink);
            string replaceText = string.Format(@"url({0})", newLink);
            text = Regex.Replace(text, findText, replaceText);
            return text;
        }

        /// <summary>
        /// Rewrites all CSS url() image references to switch to local maps.
        /// </summary>
        private string RebaseInlineCssImages(string text, Dictionary<string, string> map)
        {
            foreach (KeyValuePair<string, string> kvp in map)
            {
                // Page-level url() links receive the LinkBase-prefixed path, unlike links inside
                // sheets, because the page sits one level above the "_files" folder.
                text = this.RebaseCssImageLink(text, kvp.Key, this.MakeLinkPath(kvp.Value));
            }

            return text;
        }

        private static Dictionary<string, string> GetResourceMap(string path, Dictionary<string, byte[]> source)
        {
            string filename = Path.GetFileNameWithoutExtension(path);
            Dictionary<string, string> map = new Dictionary<string, string>();
            string[] parts;

            foreach (KeyValuePair<string, byte[]> kvp in source)
            {
                if (!string.IsNullOrEmpty(kvp.Key))
                {
                    //The map key is the source, while the value is the local virtual link.
                    parts = kvp.Key.Split(new char[] { '\\', '/' });
                    // Only the last segment after / or \ is kept, made safe and placed under
                    // "<html name>_files/": path "out\page.html" and key "img/logo%20big.png" give
                    // "page_files/logo-big.png". Two keys with the same last segment map to the
                    // same file.
                    map[kvp.Key] = string.Format("{0}_files/{1}", filename, HtmlDocument.MakeUriSafeName(parts[parts.GetUpperBound(0)]));
                }
            }

            return map;
        }

        public static List<string> GetCssFormatLinks(string text)
        {
            // Uses the CssLinkRegEx resource case-insensitively with Singleline, so a match may
            // span lines. The "theLink" group of each match is kept once, in order of first
            // appearance.
            MatchCollection matches = Regex.Matches(text, Resources.CssLinkRegEx, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            List<string> links = new List<string>();
            string link;

            foreach (Match match in matches)
            {
                link = match.Groups["theLink"].Value;
                if (!links.Contains(link))
                    links.Add(link);
            }

            return links;
        }

        public static string MakeUriSafeName(string name)
        {
            // Each "%20" and each double quote, comma, single quote, space, colon, semicolon or
            // backslash becomes "-". Forward slashes stay, so "a b;c.png" gives "a-b-c.png".
            return Regex.Replace(name, "%20|[\",\' \\:\\;\\\\]", delegate(Match match)
                {
                    return "-";
                });
        }

        private string MakeLinkPath(string vpath)
        {
            return HtmlDocument.MakeLinkPath(this.LinkBase, vpath);
        }

        public static string MakeLinkPath(string baseOrigin, string vPath)
        {
            // Returns vPath unchanged when either part is empty or vPath already starts with the
            // base. Otherwise "site" and "page_files/a.png" give "site/page_files/a.png".
            if (string.IsNullOrEmpty(baseOrigin) || string.IsNullOrEmpty(vPath) || vPath.StartsWith(baseOrigin))
                return vPath;

            return string.Format("{0}/{1}", baseOrigin, vPath);
        }

        public static bool IsImageFile(FileInfo fi)
        {
            // The extension is lowercased first, so "photo.JPG" counts as an image.
            switch (fi.Extension.ToLowerInvariant())
            {
                case ".jpeg":
                case ".jpg":
                case ".gif":
                case ".png":
                case ".tif":
                case ".tiff":
                case "jpeg":
                case "jpg":
                case "gif":
                case "png":
                case "tif":
                case "tiff":
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsIconFile(FileInfo fi)
        {
            // Only the .ico extension counts as an icon, in any letter case.
            switch (fi.Extension.ToLowerInvariant())
            {
                case ".ico":
                case "ico":
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsCssFile(FileInfo fi)
        {
            // Only the .css extension counts, in any letter case.
            switch (fi.Extension.ToLowerInvariant())
            {
                case ".css":
                case "css":
                    return true;
                default:
                    return false;
            }
        }
        #endregion
    }
}
