using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Norvedex.Common
{
	/// <summary>
	/// Base class of the editable collections of <see cref="BusinessBase"/> children. A child
	/// removed from the list is marked deleted and kept in deletedList until the collection is
	/// saved; the collection is dirty or invalid when any child is, and takes part in n-level undo.
	/// </summary>
	[Serializable]
	public abstract class BusinessCollectionBase : BindableCollectionBase, ICloneable
	{
		/// <summary>
		/// Children removed from the list, for DataPortal_Update to delete.
		/// </summary>
		protected List<BusinessBase> deletedList = new List<BusinessBase>();

		private int _editLevel;
		private bool _isChild;

		#region State

		public virtual bool IsDirty
		{
			get
			{
				if (deletedList.Count > 0) return true;
				foreach (BusinessBase child in InnerList)
					if (child.IsDirty) return true;
				return false;
			}
		}

		public virtual bool IsValid
		{
			get
			{
				foreach (BusinessBase child in InnerList)
					if (!child.IsValid) return false;
				return true;
			}
		}

		public bool IsChild
		{
			get { return _isChild; }
		}

		protected void MarkAsChild()
		{
			_isChild = true;
		}

		protected override void OnInsert(int index, object value)
		{
			BusinessBase child = (BusinessBase)value;
			child.EditLevelAdded = _editLevel;
			child.Parent = this;
		}

		[OnDeserialized]
		private void SetParents(StreamingContext context)
		{
			foreach (BusinessBase child in InnerList) child.Parent = this;
		}

		protected override void OnRemove(int index, object value)
		{
			DeleteChild((BusinessBase)value);
		}

		protected override void OnClear()
		{
			foreach (BusinessBase child in InnerList) DeleteChild(child);
		}

		private void DeleteChild(BusinessBase child)
		{
			child.DeleteChild();
			deletedList.Add(child);
		}

		#endregion

		#region Undo

		protected internal int EditLevel
		{
			get { return _editLevel; }
		}

		public void BeginEdit()
		{
			CopyState();
		}

		public void CancelEdit()
		{
			UndoChanges();
		}

		public void ApplyEdit()
		{
			AcceptChanges();
		}

		internal void CopyState()
		{
			_editLevel++;
			foreach (BusinessBase child in InnerList)
				if (child.EditLevel < _editLevel) child.CopyState();
			foreach (BusinessBase child in deletedList)
				if (child.EditLevel < _editLevel) child.CopyState();
		}

		/// <summary>
		/// Undoes the children's edits, drops the children added since the matching BeginEdit and
		/// brings back the ones removed since then.
		/// </summary>
		internal void UndoChanges()
		{
			if (_editLevel == 0) return;
			_editLevel--;
			for (int i = InnerList.Count - 1; i >= 0; i--)
			{
				BusinessBase child = (BusinessBase)InnerList[i];
				if (child.EditLevel > _editLevel) child.UndoChanges();
				if (child.EditLevelAdded > _editLevel) InnerList.RemoveAt(i);
			}
			for (int i = deletedList.Count - 1; i >= 0; i--)
			{
				BusinessBase child = deletedList[i];
				if (child.EditLevel > _editLevel) child.UndoChanges();
				if (child.EditLevelAdded > _editLevel || !child.IsDeleted)
				{
					deletedList.RemoveAt(i);
					if (child.EditLevelAdded <= _editLevel) InnerList.Add(child);
				}
			}
			OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, -1));
		}

		internal void AcceptChanges()
		{
			if (_editLevel == 0) return;
			_editLevel--;
			List<BusinessBase> children = new List<BusinessBase>(deletedList);
			foreach (BusinessBase child in InnerList) children.Add(child);
			foreach (BusinessBase child in children)
			{
				if (child.EditLevel > _editLevel) child.AcceptChanges();
				if (child.EditLevelAdded > _editLevel) child.EditLevelAdded = _editLevel;
			}
		}

		#endregion

		#region Save and data portal

		/// <summary>
		/// Saves the collection through the data portal and returns the saved collection.
		/// </summary>
		public virtual BusinessCollectionBase Save()
		{
			if (IsChild) throw new NotSupportedException("Can not directly save a child list");
			if (EditLevel > 0) throw new ValidationException("Object is still being edited and can not be saved");
			if (!IsValid) throw new ValidationException("Object is not valid and can not be saved");
			if (!IsDirty) return this;
			return (BusinessCollectionBase)ClientDataPortal.Update(this, null);
		}

		/// <summary>
		/// A deep copy of the collection and its children.
		/// </summary>
		public object Clone()
		{
			MemoryStream buffer = new MemoryStream();
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(buffer, this);
			buffer.Position = 0;
			return formatter.Deserialize(buffer);
		}

		public virtual void Dispose()
		{
		}

		protected virtual void DataPortal_Fetch(object criteria)
		{
			throw new NotSupportedException("Invalid operation - fetch not allowed");
		}

		protected virtual void DataPortal_Update(object criteria)
		{
			throw new NotSupportedException("Invalid operation - update not allowed");
		}

		#endregion
	}
}
