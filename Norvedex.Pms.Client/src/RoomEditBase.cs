/*
 * A base form for room editing that, when a session exists, loads the portal's revenue accounts
 * and the amenity-type attributes at construction, and keeps a room's photos in three parallel
 * collections: thumbnail, large thumbnail and full size. Photos are tied across the collections by
 * Ordinal, and the add, edit, delete and reorder methods keep those ordinals in step. Each method
 * opens edits on the grid and all three collections, then applies or cancels them together.
 * RefreshPhotos must run before any photo method, because the photo collections start out null.
 * SavePhotos and CancelPhotos finish the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Base class that all Room related Edit Forms should inherit from
    /// </summary>
    public class RoomEditBase : PmsForm
    {
        #region Protected Properties

        /// <summary>
        /// List of accounts used by Room forms
        /// </summary>
        protected RevenueAccountCollection _accounts;
        /// <summary>
        /// Room ammenities
        /// </summary>
        protected MetaAttributeCollection _amenities = null;
        /// <summary>
        /// Thumbnail images of room photos
        /// </summary>
        protected MetaAttributeCollection _thumbPhotos = null;
        /// <summary>
        /// Large thumnail images of room photos
        /// </summary>
        protected MetaAttributeCollection _largeThumbPhotos = null;
        /// <summary>
        /// Full size images of room photos
        /// </summary>
        protected MetaAttributeCollection _fullPhotos = null;

        #endregion
        #region Public Properties

        /// <summary>
        /// Looks for a help id whose enum name is the form Name followed by the server's
        /// room-management and rate-management type names, for example Name + "A" + "B" gives
        /// "NameAB". Enum.IsDefined checks that exact name first, so Enum.Parse never throws here.
        /// If no such member exists, the base form's id is used.
        /// </summary>
        public override HelpMapId HelpMapId
        {
            get
            {
                string code = Name + Session.State.Server.RoomManagementType.ToString() + Session.State.Server.RateManagementType.ToString();
                if (Enum.IsDefined(typeof(HelpMapId), code))
                {
                    return (HelpMapId)Enum.Parse(typeof(HelpMapId), code);
                }
                return base.HelpMapId;
            }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// protected constructor to avoid direct instantiation
        /// </summary>
        protected RoomEditBase()
        {
            // Without a session, _accounts and _amenities stay null, so derived forms must not
            // rely on them in that case.
            if (Session.State != null)
            {
                _accounts = RevenueAccountCollection.Get(Session.State.Token.PortalAccountId);
                // A null reference id with the Enumerators category and AmenityType type name
                // selects the amenity-type list rather than one room's data.
                MetaAttributeCollection.Criteria criteria = new MetaAttributeCollection.Criteria(null, MetaCategory.Enumerators.ToString(), EnumeratorType.AmenityType.ToString());
                _amenities = MetaAttributeCollection.Get(criteria);
            }
        }

        #endregion
        #region PROTECTED Methods 

        /// <summary>
        /// Populates photo collections with information from a specific room
        /// </summary>
        /// <param name="referenceID">Room ID</param>
        protected void RefreshPhotos(double referenceID)
        {
            // One criteria object is reused for all three queries, with only Category changed
            // between calls. The three collections therefore always hold the same room's records.
            MetaAttributeCollection.Criteria criteria =
                new MetaAttributeCollection.Criteria(referenceID, MetaCategory.PhotoThumb.ToString(), "");
            _thumbPhotos = MetaAttributeCollection.Get(criteria);
            criteria.Category = MetaCategory.PhotoLargeThumb.ToString();
            _largeThumbPhotos = MetaAttributeCollection.Get(criteria);
            criteria.Category = MetaCategory.PhotoLarge.ToString();
            _fullPhotos = MetaAttributeCollection.Get(criteria);
        }

        /// <summary>
        /// Adds an image to the collecctions
        /// </summary>
        /// <param name="wizard">Wizard used to convert images</param>
        /// <param name="gridPhotos">Part of the UI to display images</param>
        /// <param name="referenceID">Room ID</param>
        protected void AddImage(PhotoUploadWizard wizard, XDataGridView gridPhotos, double referenceID)
        {
            // The grid's edit opens before the collections' edits and is applied at the end in
            // both branches, so the grid stays consistent whether the dialog is accepted or
            // cancelled.
            gridPhotos.BeginEdit();
            _thumbPhotos.BeginEdit();
            _largeThumbPhotos.BeginEdit();
            _fullPhotos.BeginEdit();
            // The description is cleared so that text from an earlier edit is not offered for a
            // new photo.
            wizard.imageDesc = "";
            if (wizard.ShowDialog(this) == DialogResult.OK)
            {
                MetaAttribute thumbnail = _thumbPhotos.AddNew(Session.State.Token);
                // After AddNew the count already includes the new item, so with 3 photos the count
                // is 4 and the new ordinal is 3, the last position.
                thumbnail.Ordinal = _thumbPhotos.Count - 1;
                // RecordID must be set before UpdateImage, because UpdateImage builds a new Photo
                // from photo.RecordID.Value.
                thumbnail.RecordID = referenceID;
                thumbnail.NumberValue = 1;
                
                MetaAttribute large = _largeThumbPhotos.AddNew(Session.State.Token);
                // The large thumbnail takes its ordinal from the thumbnail count, so it matches
                // the thumbnail's ordinal even when some photos have no large thumbnail.
                large.Ordinal = _thumbPhotos.Count - 1;
                large.RecordID = referenceID;
                large.NumberValue = 1;

                MetaAttribute fullsize = _fullPhotos.AddNew(Session.State.Token);
                fullsize.Ordinal = _fullPhotos.Count - 1;
                fullsize.RecordID = referenceID;
                fullsize.NumberValue = 1;

                // UpdateImage replaces the NumberValue of 1 set above with the photo's version
                // number.
                UpdateImage(thumbnail, PhotoType.PropertyThumbnail, wizard.thumbnailImage, wizard.imageDesc);
                UpdateImage(large, PhotoType.PropertyLargeThumbnail, wizard.largeThumbnailImage, wizard.imageDesc);
                UpdateImage(fullsize, PhotoType.PropertyPhoto, wizard.fullsizeImage, wizard.imageDesc);

                _thumbPhotos.ApplyEdit();
                _largeThumbPhotos.ApplyEdit();
                _fullPhotos.ApplyEdit();
            }
            else
            {
                _thumbPhotos.CancelEdit();
                _largeThumbPhotos.CancelEdit();
                _fullPhotos.CancelEdit();
            }
            gridPhotos.ApplyEdit();
        }

        /// <summary>
        /// Updates an image
        /// </summary>
        /// <param name="wizard">Wizard used to convert images</param>
        /// <param name="gridPhotos">Part of the UI to display images</param>
        protected void EditPhoto(PhotoUploadWizard wizard, XDataGridView gridPhotos)
        {
            // At least one grid row must be selected. The bound item is the thumbnail record, and
            // its ordinal locates the matching full and large records.
            MetaAttribute thumbRecord = (MetaAttribute)gridPhotos.SelectedRows[0].DataBoundItem;
            
            MetaAttribute fullRecord = FindFullPhoto(thumbRecord.Ordinal);
            // Passing true creates and renders a large thumbnail from the full photo if none
            // exists for this ordinal. This happens before the edits below begin.
            MetaAttribute largeRecord = FindLargeThumbnailPhoto(thumbRecord.Ordinal, fullRecord, true);

            gridPhotos.BeginEdit();
            _thumbPhotos.BeginEdit();
            _largeThumbPhotos.BeginEdit();
            _fullPhotos.BeginEdit();
            switch (PhotoEdit.ShowPhotoEdit(fullRecord, this))
            {
                // OK copies the description from the full record to the other two records without
                // changing any image.
                case DialogResult.OK:
                    thumbRecord.StringValue = fullRecord.StringValue;
                    _thumbPhotos.ApplyEdit();

                    // A large record that is still new gets its image rebuilt from the full photo,
                    // which may have just been created by the lookup above.
                    if (largeRecord.IsNew)
                    {
                        UpdateLargeThumbnail(fullRecord, largeRecord);
                    }
                    largeRecord.StringValue = fullRecord.StringValue;
                    _largeThumbPhotos.ApplyEdit();
                    _fullPhotos.ApplyEdit();

                    break;
                // Ignore reopens the upload wizard, prefilled with the current description, to
                // replace all three images of this photo.
                case DialogResult.Ignore:
                    wizard.imageDesc = fullRecord.StringValue;
                    if (wizard.ShowDialog(this) == DialogResult.OK)
                    {
                        UpdateImage(thumbRecord, PhotoType.PropertyThumbnail, wizard.thumbnailImage, wizard.imageDesc);
                        UpdateImage(largeRecord, PhotoType.PropertyLargeThumbnail, wizard.largeThumbnailImage, wizard.imageDesc);
                        UpdateImage(fullRecord, PhotoType.PropertyPhoto, wizard.fullsizeImage, wizard.imageDesc);
                        _thumbPhotos.ApplyEdit();
                        _largeThumbPhotos.ApplyEdit();
                        _fullPhotos.ApplyEdit();
                    }
                    else
                    {
                        _thumbPhotos.CancelEdit();
                        _largeThumbPhotos.CancelEdit();
                        _fullPhotos.CancelEdit();
                    }
                    break;
                // Any other result cancels the open edits on all three collections.
                default:
                    _thumbPhotos.CancelEdit();
                    _largeThumbPhotos.CancelEdit();
                    _fullPhotos.CancelEdit();
                    break;
            }
            gridPhotos.ApplyEdit();
        }

        /// <summary>
        /// Updated the large thubnail image from the updated full photo
        /// </summary>
        /// <param name="fullPhoto">Updated full size photo</param>
        /// <param name="largeThumbPhoto">Large thumbnail photo to update</param>
        private void UpdateLargeThumbnail(MetaAttribute fullPhoto, MetaAttribute largeThumbPhoto)
        {
            Image image = Lib.ConvertToImage(fullPhoto.BlobValue);
            // The full image is resized to 200 by 150, using its whole area as the source
            // rectangle.
            image = Photo.ResizeImage(image, 200, 150, new Rectangle(new Point(), image.Size));
            // RecordID is copied first because UpdateImage creates a new Photo from it when the
            // record is new.
            largeThumbPhoto.RecordID = fullPhoto.RecordID;
            UpdateImage(largeThumbPhoto, PhotoType.PropertyLargeThumbnail, image, fullPhoto.StringValue);
        
        }

        /// <summary>
        /// Update the MetaAttribute with an image
        /// </summary>
        /// <param name="photo">MetaAttribute record to be updated</param>
        /// <param name="type">Photo Type to be updated</param>
        /// <param name="image">New Photo</param>
        /// <param name="description">Photo Edescription</param>
        private void UpdateImage(MetaAttribute photo, PhotoType type, Image image, string description)
        {
            // New records get a fresh Photo for the room, and existing ones load their Photo by
            // ID. The Photo then supplies the bytes, image-type name, version number and category
            // stored on the record.
            Photo thumbnail = photo.IsNew ? Photo.New(Session.State.Token, photo.RecordID.Value) : Photo.Get(photo.ID);
            thumbnail.SetImage(image, type);
            photo.BlobValue = thumbnail.GetBytes();
            photo.Name = thumbnail.ImageType.ToString();
            photo.NumberValue = thumbnail.VersionNumber;
            photo.Category = thumbnail.Category.ToString();
            photo.StringValue = description;
        }

        /// <summary>
        /// Finds the Large Thumbnail Photo
        /// </summary>
        /// <param name="ordinal">Photo Ordinal</param>
        /// <param name="fullPhoto">Full size photo</param>
        /// <param name="autoCreate">Automatically create photo</param>
        private MetaAttribute FindLargeThumbnailPhoto(int ordinal, MetaAttribute fullPhoto, bool autoCreate)
        {
            // A linear search that returns the first large thumbnail with this ordinal.
            foreach (MetaAttribute ma in _largeThumbPhotos)
            {
                if (ordinal == ma.Ordinal)
                {
                    return ma;
                }
            }
            // With autoCreate false, a photo that has no large thumbnail yields null, and callers
            // must handle that.
            if (!autoCreate)
            {
                return null;
            }
            // The new record is rendered from fullPhoto and then given the requested ordinal.
            MetaAttribute largeRecord = _largeThumbPhotos.AddNew(Session.State.Token);
            UpdateLargeThumbnail(fullPhoto, largeRecord);
            largeRecord.Ordinal = ordinal;
            return largeRecord;
        }

        /// <summary>
        /// Finds a Full Size Photo
        /// </summary>
        /// <param name="ordinal">Photo Ordinal</param>
        private MetaAttribute FindFullPhoto(int ordinal)
        {
            // Returns the first full photo with this ordinal, or null if none matches.
            foreach (MetaAttribute ma in _fullPhotos)
            {
                if (ordinal == ma.Ordinal)
                {
                    return ma;
                }
            }
            return null;
        }

        /// <summary>
        /// Deletes a photo
        /// </summary>
        /// <param name="gridPhotos">Grid that contains the photos</param>
        /// <param name="idColumnName">Name of the ID column</param>
        protected void DeletePhoto(XDataGridView gridPhotos, String idColumnName)
        {
            if (gridPhotos.SelectedRows.Count > 0)
            {
                if (ShowDefaultDeleteConfirmation(Messages.Photo) != DialogResult.Yes)
                {
                    return;
                }
                // The cell value is unboxed straight to double, so the id column must hold double
                // values.
                double id = (double)gridPhotos.SelectedRows[0].Cells[idColumnName].Value;
                MetaAttribute thumbRecord = _thumbPhotos.GetByID(id);
                MetaAttribute fullRecord = FindFullPhoto(thumbRecord.Ordinal);
                MetaAttribute largeRecord = FindLargeThumbnailPhoto(thumbRecord.Ordinal, fullRecord, false);

                gridPhotos.BeginEdit();
                _thumbPhotos.BeginEdit();
                _largeThumbPhotos.BeginEdit();
                _fullPhotos.BeginEdit();
                // This relies on each thumbnail and full photo sitting at the index equal to its
                // ordinal. For example, with ordinals 0 to 4, deleting 1 moves indices 4, 3 and 2
                // to ordinals 3, 2 and 1.
                for (int index = _thumbPhotos.Count - 1; index > thumbRecord.Ordinal; index--)
                {
                    _thumbPhotos[index].Ordinal--;
                    MetaAttribute ma = _fullPhotos[index];
                    ma.Ordinal--;
                }
                // Large thumbnails are matched by ordinal, not index, since one may be missing
                // for a given photo; each one past the deleted ordinal is shifted once.
                foreach (MetaAttribute lma in _largeThumbPhotos)
                {
                    if (lma.Ordinal > thumbRecord.Ordinal)
                    {
                        lma.Ordinal--;
                    }
                }
                // Removal comes after renumbering. thumbRecord.Ordinal bounds the loops above, so
                // it must not change before they run.
                _fullPhotos.Remove(fullRecord);
                _thumbPhotos.Remove(thumbRecord);
                // largeRecord can be null, because the lookup ran with autoCreate false.
                if (largeRecord != null)
                {
                    _largeThumbPhotos.Remove(largeRecord);
                }
                _thumbPhotos.ApplyEdit();
                _largeThumbPhotos.ApplyEdit();
                _fullPhotos.ApplyEdit();
                gridPhotos.ApplyEdit();
            }
        }

        /// <summary>
        /// Increment or descrement the Ordinal of a photo
        /// </summary>
        /// <param name="direction">Direction of the change</param>
        /// <param name="selectedIndex">Index of Photo to change</param>
        /// <param name="gridPhotos">Grid containing the Photos</param>
        protected void AdjustOrder(Direction direction, int selectedIndex, XDataGridView gridPhotos)
        {
            // Reordering needs exactly one selected row. Up moves the row one index higher and
            // stops at the last row, while Down moves it one index lower and stops at the first
            // row. selectedIndex must equal the selected row's index, because the guards check the
            // row but the swap uses the parameter.
            if (gridPhotos.SelectedRows.Count != 1)
            {
                return;
            }
            if (direction == Direction.Up && gridPhotos.SelectedRows[0].Index >= gridPhotos.Rows.Count - 1)
            {
                return;
            }
            if (direction == Direction.Down && gridPhotos.SelectedRows[0].Index <= 0)
            {
                return;
            }
            gridPhotos.BeginEdit();
            _thumbPhotos.BeginEdit();
            _largeThumbPhotos.BeginEdit();
            _fullPhotos.BeginEdit();
            // For example, with selectedIndex 2 and Up, change is +1, so items 2 and 3 swap and
            // each takes its new index as its ordinal.
            int change = direction == Direction.Down ? -1 : 1;
            MetaAttribute thumb = _thumbPhotos[selectedIndex + change];
            MetaAttribute full = _fullPhotos[selectedIndex + change];

            _thumbPhotos[selectedIndex + change] = _thumbPhotos[selectedIndex];
            _fullPhotos[selectedIndex + change] = _fullPhotos[selectedIndex];
            
            _thumbPhotos[selectedIndex] = thumb;
            _fullPhotos[selectedIndex] = full;

            _thumbPhotos[selectedIndex + change].Ordinal = selectedIndex + change;
            _fullPhotos[selectedIndex + change].Ordinal = selectedIndex + change;

            _thumbPhotos[selectedIndex].Ordinal = selectedIndex;
            _fullPhotos[selectedIndex].Ordinal = selectedIndex;

            // Both large thumbnails are found by their old ordinals before either one is changed.
            // Updating one first would let the second lookup find it again. The fullPhoto argument
            // is unused because autoCreate is false.
            MetaAttribute thumbLarge = FindLargeThumbnailPhoto(selectedIndex + change, _fullPhotos[selectedIndex], false);
            MetaAttribute fullLarge = FindLargeThumbnailPhoto(selectedIndex, _fullPhotos[selectedIndex + change], false);
            if (thumbLarge != null)
            {
                // The large thumbnail of the neighbour, which is now at selectedIndex, follows it
                // there, and the moved photo's large thumbnail takes selectedIndex + change.
                thumbLarge.Ordinal = selectedIndex;
            }
            if (fullLarge != null)
            {
                fullLarge.Ordinal = selectedIndex + change;
            }

            _fullPhotos.ApplyEdit();
            _largeThumbPhotos.ApplyEdit();
            _thumbPhotos.ApplyEdit();
            gridPhotos.ApplyEdit();
            // The moved photo stays selected at its new row.
            gridPhotos.ClearSelection();
            gridPhotos.Rows[selectedIndex + change].Selected = true;
        }

        protected void SavePhotos()
        {
            // The inherited Save is called on each collection in turn, and the next one runs only
            // while the form's DialogResult is still OK.
            Save(_thumbPhotos);
            if (DialogResult == DialogResult.OK)
            {
                Save(_largeThumbPhotos);
            }
            if (DialogResult == DialogResult.OK)
            {
                Save(_fullPhotos);
            }
            if (DialogResult == DialogResult.OK)
            {
                // The flag is cleared on all three collections before their own Save calls, so it
                // applies to every save made here.
                _thumbPhotos.AutoGenerateOrdinalsOnSave = false;
                _largeThumbPhotos.AutoGenerateOrdinalsOnSave = false;
                _fullPhotos.AutoGenerateOrdinalsOnSave = false;
                // Save returns a collection that replaces the field, so later edits work on the
                // saved instances.
                _thumbPhotos = (MetaAttributeCollection)_thumbPhotos.Save();
                _largeThumbPhotos = (MetaAttributeCollection)_largeThumbPhotos.Save();
                _fullPhotos = (MetaAttributeCollection)_fullPhotos.Save();
            }
        }

        protected void CancelPhotos()
        {
            // All three collections are passed to the inherited Cancel, with no check between the
            // calls.
            Cancel(_thumbPhotos);
            Cancel(_largeThumbPhotos);
            Cancel(_fullPhotos);
        }
        #endregion
    }
}
