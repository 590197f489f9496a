/*
 * Persists one web page package per portal account as a MetaAttribute record whose Category and
 * Name are forced to DistributionSettings and BeCustomTemplate, carrying the package as zipped
 * bytes in BlobValue. Get(token) fetches by account, category and name, and DataPortal_Fetch
 * unzips the blob into the package. Each Save overload re-forces the constant fields, and Update
 * zips the package back and stamps AsOf before the base update runs. New(token, uri) swaps in a
 * package for the given uri when it differs, and StoreLocal writes the package to disk and opens
 * its template.html.
 */
using System.Data;
using Norvedex.Pms.Business;
using static Norvedex.Pms.Business.Model;
using Norvedex.Common.Data;
using Norvedex.Common;
using System;
using System.IO;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace Norvedex.Pms.Business {
  [Serializable]
  public class CustomBeTemplate : MetaAttribute {
    private WebPagePackage _package;

    /// <summary>
    /// Fixing the constant fields here makes even a fresh instance match the criteria Get(token)
    /// searches by.
    /// </summary>
    private CustomBeTemplate()
      : base() {
      DateTimeValue = DateTime.Now;

      ValidateConstantFields();
    }

    /// <summary>
    /// Delegates entirely to Get(token), so the result is whatever record matches the account's
    /// fixed category and name.
    /// </summary>
    public static CustomBeTemplate New(StateToken token) {
      CustomBeTemplate boInstance = Get(token);

      return boInstance;
    }

    public static CustomBeTemplate New(StateToken token, Uri uri) {
      CustomBeTemplate boInstance = New(token);

      // The package is rebuilt only when it is missing or its Origin differs from uri; a package
      // from the same origin is kept as stored.
      if ((boInstance.Package == null) || (boInstance.Package.Origin != uri)) {
        boInstance.Package = null;
        boInstance.Package = WebPagePackage.New(uri);
      }

      boInstance.ValidateConstantFields();

      return boInstance;
    }

    #region Individual entity properties
    public WebPagePackage Package {
      get { return _package; }
      // Stamps the package with this record's ID; a null value skips the stamp, and every
      // assignment marks the instance dirty, even one that repeats the current value.
      set {
        if (value != null) {
          value.TemplateID = this.ID;
        }
        _package = value;

      // Always mark boInstance as dirty
      MarkDirty();
      }
    }

    public CustomWebFormType FormType {
      get { return CustomWebFormType.BeCustomTemplate; }
    }

    public string Description {
      get { return StringValue; }
      set { StringValue = value; }
    }

    public DateTime AsOf {
      // Falls back to the current time when DateTimeValue is null, so reads of an unset value
      // differ from call to call.
      get { return DateTimeValue ?? DateTime.Now; }
      set { DateTimeValue = value; }
    }

    #endregion

    #region Overrides

    #region Save interface
    public new CustomBeTemplate Save() {
      // Whenever we save we want to ensure that the constant fields are valid
      ValidateConstantFields();

      // The cast uses as, so a base result of another type comes back as null instead of throwing.
      return base.Save() as CustomBeTemplate;
    }

    public new CustomBeTemplate Save(DateTime? entityHistoryDate) {
      // Whenever we save we want to ensure that the constant fields are valid
      ValidateConstantFields();

      return base.Save(entityHistoryDate) as CustomBeTemplate;
    }

    public new CustomBeTemplate Save(bool saveEntityHistory, bool ignoreCascades) {
      // Whenever we save we want to ensure that the constant fields are valid
      ValidateConstantFields();

      return base.Save(saveEntityHistory, ignoreCascades) as CustomBeTemplate;
    }

    public new CustomBeTemplate Save(bool saveEntityHistory, bool ignoreCascades, DateTime? entityHistoryDate) {
      // Whenever we save we want to ensure that the constant fields are valid
      ValidateConstantFields();

      return base.Save(saveEntityHistory, ignoreCascades, entityHistoryDate) as CustomBeTemplate;
    }

    internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate) {
      // Zipping first makes the persisted BlobValue reflect the current Package; a null Package
      // clears the blob.
      ZipPackage();
      AsOf = DateTime.Now;

      base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);
    }

    #endregion

    private void ValidateConstantFields() {
      string distributionSettings = MetaCategory.DistributionSettings.ToString();
      // Assigns only when the value differs from the forced constant.
      if (Category != distributionSettings) {
        Category = distributionSettings;
      }

      string templateName = CustomWebFormType.BeCustomTemplate.ToString();
      if (Name != templateName) {
        Name = templateName;
      }
    }

    #endregion

    #region Retrieving a single object method (get)
    public static CustomBeTemplate Get(StateToken token) {
      MetaAttribute.Criteria criteria = new MetaAttribute.Criteria();
      criteria.PortalAccountID = token.PortalAccountId;
      criteria.Category = MetaCategory.DistributionSettings.ToString();
      criteria.Name = CustomWebFormType.BeCustomTemplate.ToString();
      criteria.ObjectType = typeof(CustomBeTemplate);

      // The fetched object is cast directly, so a fetch returning another type throws
      // InvalidCastException.
      CustomBeTemplate companyTemplate = (CustomBeTemplate)ClientDataPortal.Fetch(criteria);
      companyTemplate.ValidateConstantFields();

      return companyTemplate;
    }

    public static CustomBeTemplate Get(double id) {
      CustomBeTemplate boInstance = (CustomBeTemplate)ClientDataPortal.Fetch(new MetaAttribute.Criteria(id, typeof(CustomBeTemplate)));

      // An IsNew result means no stored record exists for that id, which is reported as null.
      if (boInstance.IsNew) {
        boInstance = null;
      }

      return boInstance;
    }

    protected override void DataPortal_Fetch(Object criteria) {
      base.DataPortal_Fetch(criteria);

      // Runs after the base fetch has filled BlobValue.
      UnzipPackage();
    }

    internal static CustomBeTemplate Get(MetaAttributesRow row) {
      CustomBeTemplate boInstance = new CustomBeTemplate();

      MetaAttribute.SetFields(boInstance, row);
      boInstance.ValidateConstantFields();

      // Unlike UnzipPackage, this goes through the setter, stamping TemplateID from the row's ID.
      if (boInstance.BlobValue != null) boInstance.Package = WebPagePackage.Unzip(boInstance.BlobValue);

      boInstance.MarkOld();
      boInstance.MarkAsChild();

      return boInstance;
    }

    #endregion

    #region Individual entity utility methods
    private void UnzipPackage() {
      // Writes the field directly, bypassing the setter, so no TemplateID stamp or dirty mark
      // happens; a null blob leaves the package unchanged.
      if (BlobValue != null) _package = WebPagePackage.Unzip(BlobValue);
    }

    private void ZipPackage() {
      BlobValue = this.Package == null ? null : this.Package.Zip();
    }

    // Returns the template.html in <templateFolder>/template.html as an HtmlDocument, and its URI as the key
    public KeyValuePair<Uri, HtmlDocument> StoreLocal(string baseFolder) {
      return this.StoreLocal(baseFolder, string.Empty);
    }

    public KeyValuePair<Uri, HtmlDocument> StoreLocal(string templateFolder, string assetFolder) {
      if (Package == null) {
        // With no package nothing is written; new Uri requires templateFolder to be absolute or it
        // throws UriFormatException.
        return new KeyValuePair<Uri, HtmlDocument>(new Uri(templateFolder), null);
      } else {
        Directory.CreateDirectory(templateFolder);
        Package.StoreLocal(new DirectoryInfo(templateFolder), assetFolder, true, true);

        // Assumes the package wrote a template.html at the folder root.
        string localtemplateStore = Path.Combine(templateFolder, "template.html");
        HtmlDocument document = new HtmlDocument(localtemplateStore);
        return new KeyValuePair<Uri, HtmlDocument>(new Uri(localtemplateStore), document);
      }
    }

    #endregion
  }
}
