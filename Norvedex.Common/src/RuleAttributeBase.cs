/*
 * Base for property rule attributes: subclasses implement Validate and AutoCorrect and read or
 * write the checked property by name through reflection. The error message comes either from a
 * literal string or, through the second constructor, from a resource looked up once at
 * construction.
 */
#region Using Directives

using System; 
using System.Resources;
using System.Reflection;
using System.Security.Permissions; 

using BrokenRules;

#endregion 

namespace Norvedex.Common 
{ 
	
	[AttributeUsage(AttributeTargets.Property)]
	public abstract class RuleAttributeBase : Attribute 
	{
		private string _messageKey = string.Empty;
		private string _errorMessage = string.Empty;
		
		private string _baseName;
		private string _assemblyName;

		
		public abstract bool Validate(object sender, RuleArgs e);
		
		
		public abstract AutoCorrectResults AutoCorrect(object sender, RuleArgs e); 
		
		
		public virtual string BaseName
		{
			get { return _baseName; }
		}
		
		
		public virtual string AssemblyName
		{
			get { return _assemblyName; }
		}

		public virtual string MessageKey
		{
			get { return _messageKey; }
		}
		
		public virtual string ErrorMessage 
		{
			get { return ErrorMessageValue; }
		}
		
		protected string ErrorMessageValue
	    {
	        get { return _errorMessage; }
	        set { this._errorMessage = value; }
	    }

		protected RuleAttributeBase(string errorMessage)
		{
			this._errorMessage = errorMessage;
		}
		
		
		/// <summary>
		/// Loads the named assembly and reads messageKey from its resources right away, so a
		/// failure to load the assembly surfaces here, while a missing key leaves the message null.
		/// </summary>
		protected RuleAttributeBase(string baseName, string assemblyName, string messageKey)
		{
			this._baseName = baseName;
			this._assemblyName = assemblyName;

			ResourceManager manager =
				new ResourceManager(baseName, Assembly.Load(new AssemblyName(assemblyName)));

			this._messageKey = messageKey;
			this._errorMessage = manager.GetString(this._messageKey);
		}
		
		
		/// <summary>
		/// Looks up a public property on the sender's runtime type. It returns null both when no
		/// such property exists and when the property's value is null.
		/// </summary>
		protected object GetObjectValue(object sender, string propertyName)
		{
			PropertyInfo info = sender.GetType().GetProperty(propertyName);
			if (info != null)
			{
				return info.GetValue(sender, null);
			}
			return null;
		}
		
		
		/// <summary>
		/// Does nothing when the property is not found.
		/// </summary>
		protected void SetObjectValue(object sender, string propertyName, object newValue)
		{
			PropertyInfo info = sender.GetType().GetProperty(propertyName);
			if (info != null)
			{
				info.SetValue(sender, newValue, null);
			}
		}
	}
} 
