/*
 * Builds a two-level T-SQL SELECT string from registered fields, joins, conditions and sort
 * orders. Fields are registered first and keyed by "Table.Column", and every display field is also
 * a filter field. AddJoin, AddWhere, AddComputedDisplayField, AddSubQueryJoin and AddOrderBy
 * accept only Field objects already registered, and throw ArgumentException otherwise.
 * GenerateSelect writes an inner query that selects the display and computed columns from the main
 * table with its joins and inner conditions. It wraps that query as INNERQUERY in an outer query
 * that reselects the aliases, applies complex filter conditions and adds the ORDER BY. AddWhere
 * and join criteria emit parameter names only, so the caller must run the text with matching
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Data.SqlClient;
using System.Data;

namespace Norvedex.Pms.Business
{
    public class FilteredQueryBuilder
    {
        private string _table;
        public string Table
        {
            get { return _table; }
            set { _table = value; }
        }
        /// <summary>
        /// Literal that GetNullDefault substitutes for null DateTime columns wrapped in ISNULL; it
        /// must be changed before GenerateSelect for the change to take effect.
        /// </summary>
        private DateTime _nullDateValue = Db.GetDateTimeMinValue();
        public DateTime NullDateValue
        {
            get { return _nullDateValue; }
            set { _nullDateValue = value; }
        }
        public enum Order
        {
            Asc,
            Desc
        }
        public enum JoinType
        {
            Left,
            Right,
            Inner
        }
        public enum Operator
        {
            NotEquals,
            Equals
        }
        public enum Computation
        {
            [Name("+")]
            Add,
            [Name("-")]
            Subtract,
        }
        /// <summary>
        /// Public handle returned to callers. Its FullColumnName, e.g. "Reservations.GuestID", is
        /// the key that finds the matching FieldEx in the builder's dictionaries, so a Field
        /// resolves only while its table and column match a registered entry.
        /// </summary>
        public class Field
        {
            public string Table;
            public string Column;
            public Type DataType;
            public string FullColumnName
            {
                get
                {
                    return this.Table + "." + this.Column;
                }
            }
            /// <summary>
            /// Creates a new field. Passing a specified type will declare the field as non-nullable and return 0 for int, etc
            /// String returns empty string
            /// DateTime returns system minimal
            /// </summary>
            public Field(string table, string column, Type dataType)
            {
                this.Table = table;
                this.Column = column;
                this.DataType = dataType;
            }
        }

        /// <summary>
        /// Display fields feed both SELECT lists. Every display field is also put in _filterFields,
        /// the pool that joins, wheres and computed fields draw from. Both dictionaries are keyed
        /// by Table.Column, so Dictionary.Add throws ArgumentException when the same column is
        /// added twice.
        /// </summary>
        private Dictionary<string, FieldEx> _displayFields = new Dictionary<string, FieldEx>();
        private Dictionary<string, FieldEx> _filterFields = new Dictionary<string, FieldEx>();
        private List<Join> _joins = new List<Join>();
        /// <summary>
        /// _wheres holds simple comparisons and _filterWheres holds FilterCriteria text, both for
        /// the inner query. _compFilterFields holds FilterCriteria text applied in the outer query
        /// against INNERQUERY.
        /// </summary>
        private List<Where> _wheres = new List<Where>();
        private List<string> _filterWheres = new List<string>();
        private List<OrderBy> _orders = new List<OrderBy>();
        private Dictionary<string, IComputedField> _compFields = new Dictionary<string, IComputedField>();
        private List<string> _compFilterFields = new List<string>();
        /// <summary>
        /// Counts joins per alias: the first join aliased Guests becomes Guests0 and the next
        /// Guests1. FullName also reads this dictionary and appends 0 to any field whose table name
        /// appears here.
        /// </summary>
        private Dictionary<string, int> _joinIncrements = new Dictionary<string, int>();

        public FilteredQueryBuilder(string table)
        {
            _table = table;
        }
        #region Add Fields
        /// <summary>
        /// Registers a main-table column with IsNullable false, so it is selected as is with no
        /// ISNULL wrapping. The returned Field is what later calls such as AddOrderBy and AddJoin
        /// expect.
        /// </summary>
        public Field AddDisplayField(string fieldName)
        {
            var fieldEx = CreateField(fieldName, null, false);
            _displayFields.Add(fieldEx.InnerField.FullColumnName, fieldEx);
            _filterFields.Add(fieldEx.InnerField.FullColumnName, fieldEx);
            return fieldEx.InnerField;
        }
        /// <summary>
        /// Sets IsNullable true, which is the flag that makes AppendDisplayFieldsList wrap the
        /// column in ISNULL with a default chosen by fieldType, so the column never comes back
        /// null. For example, typeof(int) yields ISNULL(T.Col, 0).
        /// </summary>
        public Field AddNonNullDisplayField(string fieldName, Type fieldType)
        {
            var fieldEx = CreateField(fieldName, fieldType, true);
            _displayFields.Add(fieldEx.InnerField.FullColumnName, fieldEx);
            _filterFields.Add(fieldEx.InnerField.FullColumnName, fieldEx);
            return fieldEx.InnerField;
        }
        /// <summary>
        /// Registers a main-table column that joins, wheres and computed fields can use but that is
        /// not selected.
        /// </summary>
        public Field AddFilterOnlyField(string fieldName)
        {
            var fieldEx = CreateField(fieldName, null, false);
            _filterFields.Add(fieldEx.InnerField.FullColumnName, fieldEx);
            return fieldEx.InnerField;
        }
        /// <summary>
        /// The field is created on the main table and then retargeted, so the key added is
        /// table.joinedField. The table argument is the join alias without its numeric suffix;
        /// FullName completes it.
        /// </summary>
        public Field AddJoinedFilterOnlyField(string table, string joinedField)
        {
            var fieldEx = this.CreateField(joinedField, null, false);
            fieldEx.Table = table;
            _filterFields.Add(fieldEx.InnerField.FullColumnName, fieldEx);
            return fieldEx.InnerField;
        }

        /// <summary>
        /// Adds a complex computed display field that an entire clause 
        /// </summary>
        /// <param name="clause">The complete text to use for this column including parentheses and join
        /// fields should be fully qualified (as in alias.columnName)</param>
        public void AddComplexComputedDisplayField(string clause, string calculatedName, params Field[] fields)
        {
            // Only the name is checked for duplicates. The clause is emitted verbatim inside
            // parentheses in the inner SELECT, so it must already use the names that exist there,
            // such as join aliases like Guests0.
            if (_compFields.ContainsKey(calculatedName))
            {
                throw new ArgumentException("A computed field with the same name already exists.");
            }
            ComplexComputedField computed = new ComplexComputedField();
            computed.Alias = calculatedName;
            computed.Clause = clause;
            _compFields.Add(computed.Alias, computed);
        }
        /// <summary>
        /// This creates AN ADDITIONAL WHERE statement by evaluating the FilterCriteria
        /// and passing closed-grouped wheres for evaluation.
        /// </summary>
        public void AddComplexFilterWhere(FilterCriteria fc, DbParamCollection dbparams)
        {
            // The FilterCriteria condition text is parenthesized and stored for the outer WHERE,
            // where only INNERQUERY's bracketed aliases are in scope. An empty result adds
            // nothing.
            string sql = fc.GenerateConditionsAndParameters(dbparams);
            if (!string.IsNullOrEmpty(sql)) //no wheres
            {
                _compFilterFields.Add(string.Format("({0})", sql));
            }
        }
        /// <summary>
        /// Add a display field that will do a complex computation of two or more fields
        /// using the specified operator and using them in the order they are specified
        /// </summary>
        /// <param name="calc">The computation to apply e.g. Add</param>
        /// <param name="calculatedName">The name for this column in the generated query</param>
        /// <param name="fields">The fields to compute across.  They should be in the 
        /// order they are to be calculated</param>
        public void AddComputedDisplayField(Computation calc, string calculatedName, params Field[] fields)
        {
            // Plain and complex computed fields share one dictionary, so their names must be
            // unique across both kinds.
            if (_compFields.ContainsKey(calculatedName))
            {
                throw new ArgumentException("A computed field with the same name already exists.");
            }
            if (fields.Length < 2)
            {
                throw new ArgumentException("At least two fields must be specified.");
            }
            var computed = new ComputedField();
            computed.Computed = calc;
            computed.Alias = calculatedName;
            // Each field must already be a filter field. AssertFilterField throws before the
            // computed field is stored, so a failed call leaves the builder unchanged.
            foreach (var field in fields)
            {
                var f = AssertFilterField(field);
                computed.Fields.Add(f);
            }
            _compFields.Add(computed.Alias, computed);

        }
        /// <summary>
        /// Reads column names from each filter template: "Guests.LastName" becomes table Guests and
        /// column LastName, while "LastName" stays on the main table. Names already registered are
        /// skipped, so the returned list holds only the fields this call added.
        /// </summary>
        public IList<Field> AddFilterOnlyFields(IList<Filter> filters)
        {
            IList<Field> fields = new List<Field>();
            foreach (var f in filters)
            {
                foreach (var name in f.Template.FieldNames)
                {
                    var baseTable = _table;
                    var colName = name;
                    var names = name.Split('.');
                    if (names.Length > 1)
                    {
                        baseTable = names[0];
                        colName = names[1];
                    }
                    if (!_filterFields.ContainsKey(baseTable + "." + colName))
                    {
                        var field = CreateField(colName, null, false);
                        field.Table = baseTable;
                        _filterFields.Add(field.InnerField.FullColumnName, field);
                        fields.Add(field.InnerField);
                    }
                }
            }
            return fields;
        }
        public IList<Field> AddFilterOnlyFields(FilterCriteria filterCriteria)
        {
            IList<Field> fields = new List<Field>();
            return AddFilterOnlyFields(filterCriteria, fields);
        }
        /// <summary>
        /// Walks a FilterCriteria tree. A node with no child criteria contributes its own Filters,
        /// while a node with children contributes only through those children. Every field gathered
        /// goes into the one list passed down, and that same list is returned.
        /// </summary>
        public IList<Field> AddFilterOnlyFields(FilterCriteria filterCriteria, IList<Field> fields)
        {
            if (filterCriteria.FilterCriterias == null)
            {
                IList<Field> temp = this.AddFilterOnlyFields(filterCriteria.Filters);
                foreach (Field tempField in temp)
                {
                    fields.Add(tempField);
                }
            }
            else
            {
                fields = this.AddFilterOnlyFields(filterCriteria.FilterCriterias, fields);
            }
            return fields;
        }
        public IList<Field> AddFilterOnlyFields(IList<FilterCriteria> filterCriterias, IList<Field> fields)
        {
            foreach (FilterCriteria filterCriteria in filterCriterias)
            {
                this.AddFilterOnlyFields(filterCriteria, fields);
            }
            return fields;
        }
        /// <summary>
        /// Every field starts on the main table with its column name as alias, and callers retarget
        /// Table afterwards. Dotted names are rejected because the table is set separately.
        /// </summary>
        private FieldEx CreateField(string fieldName, Type fieldType, bool isNullable)
        {
            if (fieldName.Contains("."))
            {
                throw new ArgumentException("Field names should not contain table prefixes", "fieldName");
            }
            var innerField = new Field(_table, fieldName, fieldType);
            var fieldEx = new FieldEx(innerField)
            {
                Alias = fieldName,
                IsNullable = isNullable,
                Type = fieldType
            };
            return fieldEx;
        }
        #endregion

        /// <summary>
        /// Uses the table name itself as the alias base, so the first such join is aliased table0.
        /// </summary>
        public void AddJoin(JoinType joinType, string table, Field filterField, string joinedFieldName)
        {
            AddJoin(joinType, table, filterField, joinedFieldName, null);
        }

        /// <summary>
        /// Adds a join using the specified type.  Additional criteria can also be specified.  Literal
        /// text should just be wrapped in single quotes e.g. "'ACTIVE'"
        ///  Parameters should be used like so "@ParameterName"
        /// </summary>
        public void AddJoin(JoinType joinType, string table, Field filterField, string joinedFieldName,
            Dictionary<string, DbParam> additionalJoinCriteria)
        {
            AddJoin(joinType, table, table, filterField, joinedFieldName, additionalJoinCriteria);
        }

        /// <summary>
        /// Adds a join using the specified type.  Additional criteria can also be specified.  Literal
        /// text should just be wrapped in single quotes e.g. "'ACTIVE'"
        ///  Parameters should be used like so "@ParameterName"
        /// </summary>
        /// <param name="tableAlias">Pass an explicit table alias</param>
        public void AddJoin(JoinType joinType, string table, string tableAlias, Field filterField, string joinedFieldName,
            Dictionary<string, DbParam> additionalJoinCriteria)
        {
            // The main side must be a registered filter field. To join from an already joined
            // table, register that column first, e.g. with AddJoinedFilterOnlyField.
            FieldEx fieldEx = AssertFilterField(filterField);
            Join join = new Join();
            join.JoinedField = joinedFieldName;
            join.MainField = fieldEx;
            // Two joins with tableAlias Guests produce the aliases Guests0 and Guests1. Fields
            // whose Table is Guests always resolve to Guests0 in FullName.
            if (!_joinIncrements.ContainsKey(tableAlias))
            {
                _joinIncrements.Add(tableAlias, 0);
            }
            else
            {
                _joinIncrements[tableAlias] = _joinIncrements[tableAlias] + 1;
            }
            join.Table = table;
            join.Alias = tableAlias + _joinIncrements[tableAlias];
            join.Type = joinType;
            join.AdditionalCriteria = additionalJoinCriteria;
            _joins.Add(join);
        }

        /// <summary>
        /// Adds a subquery join in the form e.g. "AS SubQuery INNER JOIN BaseQuery.MainField = SubQuery.JoinedField
        /// </summary>
        /// <param name="subQuery">A valid sql select statement</param>
        /// <param name="joinType">The type of join e.g. inner</param>
        /// <param name="subQueryAlias">A valid name to refer to the sub query as AS Foo</param>
        /// <param name="displayField">The field in the main query from the generator</param>
        /// <param name="joinedField">The field in the sub query</param>
        public void AddSubQueryJoin(string subQuery, JoinType joinType, string subQueryAlias, Field displayField, string joinedField)
        {
            // Unlike AddJoin, this requires the main side to be a display field. The subquery
            // alias is not tracked in _joinIncrements, so it is used without a suffix; Join.Alias
            // falls back to Table, which holds subQueryAlias.
            FieldEx fieldEx = AssertDisplayField(displayField);
            SubQueryJoin subJoin = new SubQueryJoin();
            subJoin.JoinedField = subQueryAlias + "." + joinedField;
            subJoin.MainField = fieldEx;
            subJoin.Table = subQueryAlias;
            subJoin.Type = joinType;
            subJoin.Query = subQuery;
            _joins.Add(subJoin);
        }

        /// <summary>
        /// Pass the join alias base as table, e.g. Guests for a join aliased Guests0; FullName adds
        /// the 0 when the query is generated.
        /// </summary>
        public Field AddJoinedDisplayField(string table, string joinedField)
        {
            var fieldEx = this.CreateField(joinedField, null, false);
            fieldEx.Table = table;
            _displayFields.Add(fieldEx.InnerField.FullColumnName, fieldEx);
            _filterFields.Add(fieldEx.InnerField.FullColumnName, fieldEx);
            return fieldEx.InnerField;
        }
        public Field AddNonNullJoinedDisplayField(string table, string joinedField, Type joinedFieldType)
        {
            var fieldEx = this.CreateField(joinedField, joinedFieldType, true);
            fieldEx.Table = table;
            _displayFields.Add(fieldEx.InnerField.FullColumnName, fieldEx);
            _filterFields.Add(fieldEx.InnerField.FullColumnName, fieldEx);
            return fieldEx.InnerField;
        }
        public void AddWhere(Field filterField, Operator op, string dbParamName)
        {
            var f = AssertFilterField(filterField);

            Where where = new Where();
            where.FilterField = f;
            where.Operator = op;
            where.ParamName = dbParamName;
            _wheres.Add(where);
        }


        public void AddFilterCriteriaWheres(FilterCriteria fc, DbParamCollection dbparams)
        {
            // Unlike AddComplexFilterWhere, this text goes into the inner WHERE, where
            // table-qualified column names are in scope.
            string sql = fc.GenerateConditionsAndParameters(dbparams);
            if (!string.IsNullOrEmpty(sql)) //no wheres
            {
                _filterWheres.Add(string.Format("({0})", sql));
            }
        }

        /// <summary>
        /// Ordering uses the display alias in the outer query, so only registered display fields,
        /// not computed fields, can be ordered through this method.
        /// </summary>
        public void AddOrderBy(Field displayField, Order order)
        {
            var displayFieldEx = AssertDisplayField(displayField) ;
            OrderBy orderBy = new OrderBy();
            orderBy.Order = order;
            orderBy.OrderField = displayFieldEx;
            _orders.Add(orderBy);
        }
        #region Generate
        public string GenerateSelect()
        {
            // AppendDisplayFieldsList also throws when only computed fields exist, so at least one
            // plain display field is needed.
            if (_displayFields.Count + _compFields.Count <= 0)
            {
                throw new InvalidOperationException("Cannot generate select statement with no display fields.");
            }
            if (string.IsNullOrEmpty(this.Table))
            {
                throw new InvalidOperationException("Cannot generate select statement with a null table name.");
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            AppendOuterDisplayFieldsList(sb);
            sb.Append(" FROM ( ");
            sb.Append("SELECT ");
            AppendDisplayFieldsList(sb);
            sb.Append(" FROM ").Append(Table);
            AppendJoins(sb);
            // WHERE 1 = 1 lets every appended condition start with AND whether or not another
            // condition precedes it.
            sb.AppendFormat(" WHERE 1 = 1 ");
            AppendWheres(sb);
            AppendFilterWheres(sb);
            sb.Append(") INNERQUERY ");
            // The trailing " AND " is trimmed by AppendComplexFieldWheres. The result has the
            // shape SELECT [a] FROM ( SELECT T.a AS [a] FROM T ... WHERE 1 = 1 ...) INNERQUERY
            // WHERE 1 = 1 AND ((c)) ORDER BY a Asc.
            sb.AppendFormat(" WHERE 1 = 1 " + " AND ");

            AppendComplexFieldWheres(sb);

            AppendOrders(sb);
            return sb.ToString();
        }

        private void AppendOuterDisplayFieldsList(StringBuilder sb)
        {
            foreach (var f in _displayFields.Values)
            {
                sb.AppendFormat("[{0}], ", f.Alias);
            }
            foreach (var com in _compFields.Values)
            {
                sb.AppendFormat("[{0}], ", com.Name);
            }
            // Drops the final ", "; the check in GenerateSelect guarantees at least one entry was
            // written.
            sb.Length -= 2;
        }

        private void AppendWheres(StringBuilder sb)
        {
            foreach (var w in _wheres)
            {
                sb.AppendFormat(" AND {0} {1} {2}", this.FullName(w.FilterField),
                    GetOperatorString(w.Operator), w.ParamName);
            }
        }

        /// <summary>
        /// Trims exactly five characters, one " AND ". With entries, the last "(c) AND " loses its
        /// connector. With none, the " AND " that GenerateSelect left after WHERE 1 = 1 is removed
        /// instead.
        /// </summary>
        private void AppendComplexFieldWheres(StringBuilder sb)
        {
            foreach (var w in _compFilterFields)
            {
                //wheres will be self closed
                sb.AppendFormat("({0}) AND ", w);
            }
            //remove the last AND as it will be closed since it isnt done explicitly
            sb.Length -= 5;
        }
        private void AppendDisplayFieldsList(StringBuilder sb)
        {
            if (_displayFields.Count <= 0)
            {
                throw new InvalidOperationException("Cannot generate select statement with no display fields.");
            }
            foreach (var f in _displayFields.Values)
            {
                // IsNullable is set only by the AddNonNull methods. It produces, for example,
                // ISNULL(Guests0.Age, 0) AS [Age], while other fields are selected as is.
                if (f.IsNullable)
                {
                    sb.AppendFormat("ISNULL({0}, {1}) AS [{2}], ", this.FullName(f),
                        this.GetNullDefault(f.Type), f.Alias);
                }
                else
                {
                    sb.AppendFormat("{0} AS [{1}], ", this.FullName(f), f.Alias);
                }
            }
            foreach (var com in _compFields.Values)
            {
                // Computed fields come after the plain columns, and each writes its own expression
                // and alias.
                com.Generate(sb, this);
                sb.Append(", ");
            }
            sb.Length -= 2;
        }

        private void AppendJoins(StringBuilder sb)
        {
            foreach (var j in _joins)
            {
                // Subquery joins embed the query text and use JoinedField, which is already
                // prefixed with the subquery alias. Table joins prefix JoinedField with the
                // generated alias, e.g. Left JOIN Guests Guests0 ON Reservations.GuestID =
                // Guests0.ID. The enum name Left, Right or Inner serves as the join keyword.
                var subJoin = j as SubQueryJoin;
                if (subJoin != null)
                {
                    sb.AppendFormat(" {0} JOIN ({1}) {2} ON {3} = {4} ",
                        subJoin.Type.ToString(), subJoin.Query, subJoin.Alias,
                        this.FullName(subJoin.MainField), subJoin.JoinedField);
                }
                else
                {
                    sb.AppendFormat(" {0} JOIN {1} {2} ON {3} = {2}.{4} ",
                        j.Type.ToString(), j.Table, j.Alias,  
                        this.FullName(j.MainField), j.JoinedField);
                }
                if (j.AdditionalCriteria != null && j.AdditionalCriteria.Count > 0)
                {
                    // Each extra criterion compares a column on the joined alias with the
                    // DbParam's Name, e.g. AND Guests0.Status = @Status. Only the name is written,
                    // so the parameter must be in the command's parameter list.
                    foreach (var k in j.AdditionalCriteria)
                    {
                        sb.AppendFormat("AND {0}.{1} = {2} ", j.Alias, k.Key, k.Value.Name);
                    }
                }
            }
        }
        private void AppendFilterWheres(StringBuilder sb)
        {
            foreach (var f in _filterWheres)
            {
                // Entries are already parenthesized, so this produces double parentheses, which
                // SQL accepts.
                sb.AppendFormat(" AND ({0})", f);
            }
        }
        private void AppendOrders(StringBuilder sb)
        {
            if (_orders.Count > 0)
            {
                sb.Append(" ORDER BY ");
            }
            foreach (var o in _orders)
            {
                // Orders by the bare alias, because the outer query sees only INNERQUERY's column
                // names. The enum name Asc or Desc serves as the keyword, and the trailing ", " is
                // trimmed below.
                sb.AppendFormat(" {0} {1}, ", o.OrderField.Alias, o.Order.ToString());
            }
            if (_orders.Count > 0)
            {
                sb.Length = sb.Length - 2;
            }
        }
        #endregion
        /// <summary>
        /// Internal record behind each Field. Table and Column write through to the wrapped Field,
        /// so retargeting a FieldEx also changes the FullColumnName of the Field handed to callers.
        /// Alias names the column at both SELECT levels, and IsNullable and Type decide the ISNULL
        /// wrapping and its default.
        /// </summary>
        private class FieldEx
        {
            /// <summary>
            /// The field type is the column type, it can be inferred from the fluent interface or specified directly
            /// </summary>
            public Type Type;
            public bool IsNullable;
            public string Alias;
            private Field _field;
            public Field InnerField
            {
                get { return this._field; }
            }
            public string Table
            {
                get { return this._field.Table; }
                set { this._field.Table = value; }
            }
            public string Column
            {
                get { return this._field.Column; }
                set { this._field.Column = value; }
            }
            public FieldEx(Field field)
            {
                this._field = field;
            }
        }
        /// <summary>
        /// Alias falls back to Table when unset, which subquery joins rely on.
        /// </summary>
        private class Join
        {
            private string _alias;
            public string Alias
            {
                get { return String.IsNullOrEmpty(_alias) ? Table : _alias; }
                set { _alias = value; }
            }
            public string Table;
            public JoinType Type;
            public FieldEx MainField;
            public string JoinedField;
            public Dictionary<string, DbParam> AdditionalCriteria;
        }
        private class SubQueryJoin : Join
        {
            public string Query;
        }
        private class Where
        {
            public FieldEx FilterField;
            public Operator Operator;
            public string ParamName;
        }
        private class OrderBy
        {
            public Order Order;
            public FieldEx OrderField;
        }
        /// <summary>
        /// Plain and complex computed fields share this contract: write an expression with its
        /// alias into the inner SELECT, and expose the alias as Name for the outer SELECT list.
        /// </summary>
        private interface IComputedField
        {
            void Generate(StringBuilder sb, FilteredQueryBuilder fqb);
            String Name { get; }
        }
        private class ComputedField : IComputedField
        {
            public Computation Computed;
            public string Alias;
            public List<FieldEx> Fields = new List<FieldEx>();
            /// <summary>
            /// Writes each field followed by the Computation's Name attribute text, then drops
            /// three characters to remove the final operator and its surrounding spaces. For Add
            /// over Rate and Tax this gives " (T.Rate + T.Tax) as [Total] ".
            /// </summary>
            public virtual void Generate(StringBuilder sb, FilteredQueryBuilder fqb)
            {
                sb.Append(" (");
                foreach (var field in Fields)
                {
                    sb.AppendFormat("{0} {1} ", fqb.FullName(field), NameAttribute.GetValue(Computed));
                }
                sb.Length -= 3; //remvove the last computation which will have been written now
                sb.AppendFormat(") as [{0}] ", Alias);
            }
            public string Name { get { return Alias; } }
        }
        private class ComplexComputedField : ComputedField, IComputedField
        {
            public string Clause;
            /// <summary>
            /// Does not use Fields; it writes the stored clause verbatim in parentheses with the
            /// alias.
            /// </summary>
            public override void Generate(StringBuilder sb, FilteredQueryBuilder fqb)
            {
                sb.AppendFormat("(");
                sb.Append(Clause);
                sb.AppendFormat(") as [{0}] ", Alias);
            }
        }

        /// <summary>
        /// Looks up a registered filter field by "Table.Column", e.g. "Guests.LastName". An unknown
        /// name makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public FilteredQueryBuilder.Field GetField(string fullName)
        {
            FilteredQueryBuilder.FieldEx outerField = _filterFields[fullName];
            return outerField.InnerField;
        }
        #region Utility
        private string GetOperatorString(Operator op)
        {
            switch (op)
            {
                case Operator.Equals:
                    return "=";
                case Operator.NotEquals:
                    return "<>";
                default:
                    throw new SwitchCaseNotFoundException(op);
            }

        }
        /// <summary>
        /// Any table name found in _joinIncrements is taken to mean its first join, so Guests.Name
        /// becomes Guests0.Name. Main-table fields keep the plain table name unless that name was
        /// also used as a join alias.
        /// </summary>
        private string FullName(FieldEx field)
        {
            var tableName = field.Table;
            if (_joinIncrements.ContainsKey(tableName))
            {
                tableName = tableName + "0";
            }
            return string.Format("{0}.{1}", tableName, field.Column);
        }
        /// <summary>
        /// Numeric and bool columns default to 0 and strings to ''. DateTime uses NullDateValue
        /// formatted by DateTime.ToString(), which follows the current culture's format. Any other
        /// type, or no type at all, throws.
        /// </summary>
        private string GetNullDefault(Type type)
        {
            if (type == typeof(int))
            {
                return "0";
            }
            else if (type == typeof(decimal))
            {
                return "0";
            }
            else if (type == typeof(double))
            {
                return "0";
            }
            else if (type == typeof(string))
            {
                return "''";
            }
            else if (type == typeof(DateTime))
            {
                return "'" + _nullDateValue.ToString() + "'";
            }
            else if (type == typeof(bool))
            {
                return "0";
            }
            else
            {
                throw new ArgumentException("The type specified: " + type.Name + " is currently not supported.", "type");
            }

        }
        /// <summary>
        /// Resolves a caller's Field to its stored FieldEx by its current Table.Column. An
        /// unregistered field throws ArgumentException naming the column and table;
        /// AssertDisplayField below does the same against the display list.
        /// </summary>
        private FieldEx AssertFilterField(Field field)
        {
            if (!_filterFields.ContainsKey(field.FullColumnName))
            {
                throw new ArgumentException("A filter field named " + field.Column + " for table " + field.Table + " is not defined");
            }
            return _filterFields[field.FullColumnName];
        }
        private FieldEx AssertDisplayField(Field field)
        {
            if (!_displayFields.ContainsKey(field.FullColumnName))
            {
                throw new ArgumentException("A display field named " + field.Column + " for table " + field.Table + " is not defined");
            }
            return _displayFields[field.FullColumnName];
        }
        #endregion
    }
}
