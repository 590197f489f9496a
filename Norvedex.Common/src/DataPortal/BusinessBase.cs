using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Norvedex.Common
{
	/// <summary>
	/// Base class of the editable business objects. It keeps the object's state (new, dirty,
	/// deleted, child), its broken rules (from the rule attributes on its properties), n-level undo
	/// (BeginEdit / CancelEdit / ApplyEdit) and saves itself through the <see cref="ClientDataPortal"/>.
	/// </summary>
	[Serializable]
	public abstract class BusinessBase : INotifyPropertyChanged
	{
		private bool _isNew = true;
		private bool _isDirty = true;
		private bool _isDeleted;
		[NotUndoable] private bool _isChild;
		[NotUndoable] private bool _suppressIsValid;
		[NotUndoable] private global::BrokenRules.RuleManager _brokenRules;
		[NotUndoable] private Stack<byte[]> _stateStack = new Stack<byte[]>();
		[NotUndoable] private int _editLevelAdded;
		[NonSerialized] private BusinessCollectionBase _parent;

		/// <summary>
		/// Handlers of the object's own events: the serializable ones travel with the object, the
		/// others stay behind.
		/// </summary>
		[NotUndoable] protected EventHandler _serializableHandlers;
		[NotUndoable, NonSerialized] protected EventHandler _nonSerializableHandlers;

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		#region State

		public bool IsNew
		{
			get { return _isNew; }
		}

		public virtual bool IsDirty
		{
			get { return _isDirty; }
		}

		public bool IsDeleted
		{
			get { return _isDeleted; }
		}

		public bool IsChild
		{
			get { return _isChild; }
		}

		public virtual bool IsValid
		{
			get { return _suppressIsValid || BrokenRules.IsValid; }
		}

		protected void MarkNew()
		{
			_isNew = true;
			_isDeleted = false;
			MarkDirty();
		}

		protected virtual void MarkOld()
		{
			_isNew = false;
			_isDirty = false;
		}

		protected void MarkDirty()
		{
			_isDirty = true;
		}

		protected void MarkDeleted()
		{
			_isDeleted = true;
			MarkDirty();
		}

		protected void MarkAsChild()
		{
			_isChild = true;
		}

		/// <summary>
		/// Lets an object that was loaded as a child be saved on its own.
		/// </summary>
		public void SuppressMarkAsChild()
		{
			_isChild = false;
		}

		/// <summary>
		/// From now on the object counts as valid whatever rules it breaks.
		/// </summary>
		public void SupressIsValid()
		{
			_suppressIsValid = true;
		}

		/// <summary>
		/// Marks a child deleted when its collection removes it.
		/// </summary>
		internal void DeleteChild()
		{
			MarkDeleted();
		}

		/// <summary>
		/// The collection this object is a child of, or null.
		/// </summary>
		public BusinessCollectionBase Parent
		{
			get { return _parent; }
			internal set { _parent = value; }
		}

		/// <summary>
		/// The edit level of the collection at the time this child was added to it.
		/// </summary>
		internal int EditLevelAdded
		{
			get { return _editLevelAdded; }
			set { _editLevelAdded = value; }
		}

		#endregion

		#region Properties and rules

		/// <summary>
		/// Sets a property's field. When the value changes, the property's rules are checked, the
		/// change is announced and the object becomes dirty.
		/// </summary>
		protected void SetProperty<T>(string propertyName, ref T field, T value)
		{
			if (Equals(field, value)) return;
			field = value;
			BrokenRules.CheckRules(propertyName);
			NotifyPropertyChanged(propertyName);
			MarkDirty();
		}

		/// <summary>
		/// Sets a field that is not stored (such as a card's security code): its rules are checked,
		/// but the object does not become dirty and no change is announced.
		/// </summary>
		protected void SilentSetProperty<T>(string propertyName, ref T field, T value)
		{
			if (Equals(field, value)) return;
			field = value;
			BrokenRules.CheckRules(propertyName);
		}

		protected void NotifyPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}

		protected global::BrokenRules.RuleManager BrokenRules
		{
			get
			{
				if (_brokenRules == null) _brokenRules = new global::BrokenRules.RuleManager(this);
				return _brokenRules;
			}
		}

		public global::BrokenRules.RulesCollection BrokenRulesCollection
		{
			get { return BrokenRules.GetBrokenRules(); }
		}

		public string BrokenRulesString
		{
			get { return BrokenRules.ToString(); }
		}

		/// <summary>
		/// Lets every rule correct the value of its property (truncate, fill in), then checks them again.
		/// </summary>
		public void AutoCorrectRules()
		{
			BrokenRules.AutoCorrect(null);
		}

		public void AutoCorrectRulesForProperty(string propertyName)
		{
			BrokenRules.AutoCorrect(new string[] { propertyName });
		}

		protected void AutoCorrectRulesForProperties(string[] propertyNames)
		{
			BrokenRules.AutoCorrect(propertyNames);
		}

		#endregion

		#region Undo

		protected internal int EditLevel
		{
			get { return _stateStack.Count; }
		}

		public void BeginEdit()
		{
			CopyState();
		}

		public void CancelEdit()
		{
			UndoChanges();
			BrokenRules.CheckRules();
		}

		public void ApplyEdit()
		{
			AcceptChanges();
		}

		/// <summary>
		/// The fields that undo takes a copy of: all but the non-serialized and NotUndoable ones.
		/// </summary>
		private IEnumerable<FieldInfo> UndoableFields()
		{
			for (Type type = GetType(); type != typeof(object); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsNotSerialized && !Attribute.IsDefined(field, typeof(NotUndoableAttribute)))
						yield return field;
		}

		/// <summary>
		/// Pushes a copy of the fields. Child objects and collections held in fields keep their own
		/// copies; one already at this level (such as a parent) is left alone.
		/// </summary>
		internal void CopyState()
		{
			Hashtable state = new Hashtable();
			_stateStack.Push(null);
			foreach (FieldInfo field in UndoableFields())
			{
				object value = field.GetValue(this);
				BusinessBase child = value as BusinessBase;
				BusinessCollectionBase list = value as BusinessCollectionBase;
				if (child != null) { if (child.EditLevel < EditLevel) child.CopyState(); }
				else if (list != null) { if (list.EditLevel < EditLevel) list.CopyState(); }
				else state[field.DeclaringType.FullName + "." + field.Name] = value;
			}
			MemoryStream buffer = new MemoryStream();
			new BinaryFormatter().Serialize(buffer, state);
			_stateStack.Pop();
			_stateStack.Push(buffer.ToArray());
		}

		/// <summary>
		/// Restores the fields from the last copy.
		/// </summary>
		internal void UndoChanges()
		{
			if (EditLevel == 0) return;
			Hashtable state = (Hashtable)new BinaryFormatter().Deserialize(new MemoryStream(_stateStack.Pop()));
			foreach (FieldInfo field in UndoableFields())
			{
				object value = field.GetValue(this);
				BusinessBase child = value as BusinessBase;
				BusinessCollectionBase list = value as BusinessCollectionBase;
				string key = field.DeclaringType.FullName + "." + field.Name;
				if (child != null) { if (child.EditLevel > EditLevel) child.UndoChanges(); }
				else if (list != null) { if (list.EditLevel > EditLevel) list.UndoChanges(); }
				else if (state.ContainsKey(key)) field.SetValue(this, state[key]);
			}
		}

		/// <summary>
		/// Drops the last copy, keeping the changes.
		/// </summary>
		internal void AcceptChanges()
		{
			if (EditLevel == 0) return;
			_stateStack.Pop();
			foreach (FieldInfo field in UndoableFields())
			{
				object value = field.GetValue(this);
				BusinessBase child = value as BusinessBase;
				BusinessCollectionBase list = value as BusinessCollectionBase;
				if (child != null) { if (child.EditLevel > EditLevel) child.AcceptChanges(); }
				else if (list != null) { if (list.EditLevel > EditLevel) list.AcceptChanges(); }
			}
		}

		#endregion

		#region Save and data portal

		/// <summary>
		/// Saves the object through the data portal and returns the saved object (a copy when the
		/// portal is remote). A clean object is returned as it is.
		/// </summary>
		public virtual BusinessBase Save()
		{
			if (IsChild) throw new NotSupportedException("Can not directly save a child object");
			if (EditLevel > 0) throw new ValidationException("Object is still being edited and can not be saved");
			if (!IsValid) throw new ValidationException("Object is not valid and can not be saved. " + BrokenRulesString);
			if (!IsDirty) return this;
			return (BusinessBase)ClientDataPortal.Update(this, null);
		}

		public virtual void Dispose()
		{
		}

		protected virtual void DataPortal_Create(object criteria)
		{
			throw new NotSupportedException("Invalid operation - create not allowed");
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
