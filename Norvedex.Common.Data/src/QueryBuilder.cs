/*
 * Builds SELECT, INSERT and UPDATE statement text for one table from a list of column and
 * parameter pairs. Callers add fields, call Generate to build and cache the statements, then fetch
 * them with Select, Insert or Update, which add WHERE and ORDER BY clauses. Three exception types
 * report a missing table, no fields or a missing WHERE condition.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Norvedex.Common.Data
{

	[Serializable()]
	public class QueryBuilderMissingTableException : ApplicationException
	{
		public QueryBuilderMissingTableException()
		{
		}

		/// <summary>
		/// The message goes through string.Format with messageArgs, so literal braces in it must be
		/// doubled; the same holds for the other two exception types.
		/// </summary>
		public QueryBuilderMissingTableException(string message,  params object[] messageArgs) 
			: base( string.Format(message, messageArgs))
		{
		}

		public QueryBuilderMissingTableException(string message, Exception inner, params object[] messageArgs) 
			: base( string.Format(message, messageArgs), inner)
		{
		}

		public QueryBuilderMissingTableException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
			: base(info, context)
		{
		}
	}


	[Serializable()]
	public class QueryBuilderMissingFieldsException : ApplicationException
	{
		public QueryBuilderMissingFieldsException()
		{
		}

		public QueryBuilderMissingFieldsException(string message,  params object[] messageArgs) 
			: base( string.Format(message, messageArgs))
		{
		}

		public QueryBuilderMissingFieldsException(string message, Exception inner, params object[] messageArgs) 
			: base( string.Format(message, messageArgs), inner)
		{
		}

		public QueryBuilderMissingFieldsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
			: base(info, context)
		{
		}
	}

	[Serializable()]
	public class QueryBuilderMissingWhereException : ApplicationException
	{
		public QueryBuilderMissingWhereException()
		{
		}

		public QueryBuilderMissingWhereException(string message,  params object[] messageArgs) 
			: base( string.Format(message, messageArgs))
		{
		}

		public QueryBuilderMissingWhereException(string message, Exception inner, params object[] messageArgs) 
			: base( string.Format(message, messageArgs), inner)
		{
		}

		public QueryBuilderMissingWhereException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
			: base(info, context)
		{
		}
	}

	public class QueryBuilder
	{
		/// <summary>
		/// Name holds the table-qualified column, and Param holds the placeholder text written into
		/// INSERT VALUES and UPDATE SET.
		/// </summary>
		private struct Field
		{
			public Field(string name, string param)
			{
				Name = name;
				Param = param;
			}

			public string ShortName 
			{ 
				get {return QueryBuilder.GetShortName(Name);}
			}
					

			public string Name;
			public string Param;
		};

		public QueryBuilder(string table)
		{
			Table = table;
		}

		/// <summary>
		/// Columns are qualified with Table when they are added. Changing Table later therefore
		/// changes the FROM, INTO and UPDATE clauses but not fields already added.
		/// </summary>
		public string Table;


		public void AddField(string field, string param)
		{
			_fields.Add(new Field(GetFullFieldName(field), GetShortName(param)));
		}

		public void AddFields(params string [] args)
		{			
			if((args.Length & 1) > 0 )
				throw new ArgumentException("Odd number of string args passed to AddFields (must be even)", "args");

			int limit= args.Length/2;

			for(int c= 0; c < limit; c++)
				_fields.Add(new Field(GetFullFieldName(args[c*2]), GetShortName(args[c*2+1])));
		}

		public void AddSimpleField(string name)
		{
			_fields.Add(new Field(GetFullFieldName(name), "@" + GetShortName(name)));
		}

		public void AddSimpleFields(params string [] args)
		{
			foreach(string arg in args)			
				_fields.Add(new Field(GetFullFieldName(arg), "@" + GetShortName(arg)));
		}

		/// <summary>
		/// Statements are built and cached only here, so fields added later appear only after
		/// another call to Generate. With no fields, trimming the trailing separator sets a
		/// negative StringBuilder length, which throws ArgumentOutOfRangeException.
		/// </summary>
		public void Generate()
		{
			if(_fields.Count > 0)
				_hasFields = true;

			if(string.IsNullOrEmpty(Table))
				throw new QueryBuilderMissingTableException("Cannot generate SQL with a null Table name");

			_selectFieldList = GenerateSelectFieldList();
			_select = GenerateSelect();
			_update = GenerateUpdate();
			_insert = GenerateInsert();
		}


		public string Select(string where)
		{
			return Select(where, null);
		}

		public string Select(string where, string orderBy)
		{
			if(!_hasFields)
				throw new QueryBuilderMissingFieldsException("Cannot generate Select statement selecting zero fields");

			string sql = _select;

			if(!string.IsNullOrEmpty(where))
				sql = string.Format("{0} WHERE {1}", sql, where);

			if(!string.IsNullOrEmpty(orderBy))
				sql = string.Format("{0} ORDER BY {1}", sql, orderBy);

			return sql;
		}

		public string Insert()
		{
			return _insert;
		}

		public string Update(string where)
		{
			if(!_hasFields)
				throw new QueryBuilderMissingFieldsException("Cannot generate Update statement with zero fields");

			if(!string.IsNullOrEmpty(where))
				return string.Format("{0} WHERE {1}", _update, where);

			throw new QueryBuilderMissingWhereException("Cannot generate Update statement with no where condition.");
		}

		public string SelectFields
		{
			get{return _selectFieldList;}
		}

		private string GenerateSelectFieldList()
		{
			StringBuilder sb= new StringBuilder();

			foreach(Field field in _fields)
				sb.AppendFormat("{0}, ", field.Name);

			// Removes the trailing ", " left by the loop.
			sb.Length -= 2;

			return sb.ToString();
		}

		private string GenerateSelect()
		{
			if(string.IsNullOrEmpty(Table))
				throw new QueryBuilderMissingTableException("Cannot call Select() with a null Table name");

			StringBuilder sb= new StringBuilder();

			sb.Append("SELECT ");

			foreach(Field field in _fields)
				sb.AppendFormat("{0}, ", field.Name);

			sb.Length -= 2;

			sb.AppendFormat(" FROM {0}", Table);

			return sb.ToString();
		}

		private string GenerateInsert()
		{
			if(string.IsNullOrEmpty(Table))
				throw new QueryBuilderMissingTableException("Cannot call Insert() with a null Table name");	

			StringBuilder sb= new StringBuilder();

			sb.AppendFormat("INSERT INTO {0} (", Table);

			foreach(Field field in _fields)
				sb.AppendFormat("{0}, ", field.ShortName);

			sb.Length -= 2;

			sb.Append(") VALUES (");

			foreach(Field field in _fields)
				sb.AppendFormat("{0}, ", field.Param);

			sb.Length -= 2;

			sb.Append(")");

			return sb.ToString();
		}


		private string GenerateUpdate()
		{
			if(string.IsNullOrEmpty(Table))
				throw new QueryBuilderMissingTableException("Cannot call Update() with a null Table name");

			StringBuilder sb= new StringBuilder();

			sb.AppendFormat("UPDATE {0} SET ", Table);

			foreach(Field field in _fields)
				sb.AppendFormat("{0} = {1}, ", field.ShortName, field.Param);

			sb.Length -= 2;

			return sb.ToString();
		}


		/// <summary>
		/// Any dot counts as already qualified, so "u.Name" is kept as it is and "Name" becomes
		/// Table.Name.
		/// </summary>
		private string GetFullFieldName(string fieldName)
		{
			return fieldName.Contains(".") ? fieldName : Table + "." + fieldName;
		}

		/// <summary>
		/// Cuts at the first dot, so "a.b.c" gives "b.c". Text with no dot, or with its only dot at
		/// position 0, comes back unchanged.
		/// </summary>
		private static string GetShortName(string fieldName)
		{
			int indxLast= fieldName.IndexOf(".");

			return indxLast > 0 ? fieldName.Substring(indxLast+1) : fieldName;
		}
	
		private List<Field> _fields= new List<Field>();
		private string _select;
		private string _insert;
		private string _update;
		private string _selectFieldList;		
		private bool _hasFields= false;
	}


}
