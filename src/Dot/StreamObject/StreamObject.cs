/*
 * maps classes whose properties carry AttributeMapping onto PostgreSQL tables through Npgsql,
 * building each statement as text with its values bound as @p0, @p1 and so on. Condition builds a
 * tree of WHERE terms, and CriteriaRetrieve holds the entity type, root condition, order and row
 * limit that StreamContext turns into a SELECT. StreamContext takes a type's table from its first
 * mapped property and its key columns from the primary key reported by pg_index. A Writeable
 * context keeps one connection and transaction open across calls until Commit, RollBack or Close;
 * otherwise each statement opens and closes its own connection. QueryRows buffers a whole result
 * and walks it by position.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using Npgsql;

namespace Dot.StreamObject
{
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		/// <summary>
		/// StreamContext reads the table only from the first mapped property of a type, so this
		/// value on the other properties is not used there.
		/// </summary>
		public string TableName = "";
		public string ColumnName = "";
		/// <summary>
		/// set only by ZZQLite, to the column part of a select item.
		/// </summary>
		public string Name = "";
	}

	public abstract class EntityObject
	{
		/// <summary>
		/// true once the object was filled from a row or saved; SaveChanges picks UPDATE over
		/// INSERT on it.
		/// </summary>
		public bool Verified;
	}

	public class Condition
	{
		private List<string> _Terms = new List<string>();
		private List<object> _Values = new List<object>();
		private List<Condition> _Conditions = new List<Condition>();

		public void Equals(string cColumn, object objValue)
		{
			Term(cColumn + " = ", objValue);
		}

		public void GreaterThan(string cColumn, object objValue)
		{
			Term(cColumn + " > ", objValue);
		}

		public void LessThan(string cColumn, object objValue)
		{
			Term(cColumn + " < ", objValue);
		}

		/// <summary>
		/// an empty column adds nothing; the text is wrapped in % so it matches anywhere, e.g. "ab"
		/// is bound as "%ab%", and % or _ inside cText keep their LIKE meaning.
		/// </summary>
		public void Expression(string cColumn, string cText)
		{
			if (cColumn != "")
			{
				Term(cColumn + " LIKE ", "%" + cText + "%");
			}
		}

		/// <summary>
		/// the child is kept by reference, so terms added to it after this call still reach ToSql,
		/// where siblings are OR-ed.
		/// </summary>
		public Condition NewCondition()
		{
			Condition c = new Condition();
			_Conditions.Add(c);
			return c;
		}

		private void Term(string cTerm, object objValue)
		{
			_Terms.Add(cTerm);
			_Values.Add(objValue);
		}

		// own terms AND-ed, with the children OR-ed together as one more term
		public string ToSql(List<object> objValues)
		{
			List<string> c = new List<string>();
			for (int i = 0; i < _Terms.Count; i++)
			{
				// numbering from objValues.Count keeps placeholders unique across the whole tree
				// and after values the caller already added, e.g. a list holding 2 values makes
				// the first term @p2.
				c.Add(_Terms[i] + "@p" + objValues.Count);
				objValues.Add(_Values[i]);
			}
			// children render after the own terms so their numbers follow on; children with no
			// terms give "" and are dropped, so no empty "()" appears.
			List<string> o = _Conditions.Select(x => x.ToSql(objValues)).Where(x => x != "").ToList();
			if (o.Count > 0)
			{
				c.Add("(" + string.Join(" OR ", o) + ")");
			}
			// e.g. terms a and b with children c and d give "(a = @p0 AND b = @p1 AND ((c = @p2)
			// OR (d = @p3)))"; no terms at all give "", which RetrieveEntitys uses to leave out
			// WHERE.
			return c.Count == 0 ? "" : "(" + string.Join(" AND ", c) + ")";
		}
	}

	public class CriteriaRetrieve
	{
		public Type EntityType;
		/// <summary>
		/// zero or less adds no LIMIT.
		/// </summary>
		public int Top;
		public Condition Root = new Condition();
		public string OrderByText = "";

		public CriteriaRetrieve(Type objType)
		{
			EntityType = objType;
		}

		/// <summary>
		/// replaces Root, so terms added to the previous root are dropped.
		/// </summary>
		public Condition NewCondition()
		{
			Root = new Condition();
			return Root;
		}

		public void OrderBy(string cColumn, bool bAsc)
		{
			OrderByText = " ORDER BY " + cColumn + (bAsc ? " ASC" : " DESC");
		}
	}

	public class StreamContext
	{
		/// <summary>
		/// set before the first Execute; that call decides whether the connection and transaction
		/// are kept.
		/// </summary>
		public bool Writeable;
		private string _ConnectionString;
		private NpgsqlConnection _Connection;
		private NpgsqlTransaction _Transaction;

		public StreamContext(string cDbName)
		{
			// an unknown name fails here, since the ConnectionStrings indexer yields null for it.
			_ConnectionString = ConfigurationManager.ConnectionStrings[cDbName].ConnectionString;
		}

		// runs one statement with its values as @p0, @p1 ...; the column names go to objNames when given
		public List<object[]> Execute(string cCommandText, List<object> objValues, List<string> objNames = null)
		{
			NpgsqlConnection c = _Connection;
			// a kept connection is reused; a non-writeable context opens a fresh one each call and
			// runs with no transaction.
			if (c == null)
			{
				c = new NpgsqlConnection(_ConnectionString);
				c.Open();
				if (Writeable)
				{
					_Connection = c;
					_Transaction = c.BeginTransaction();
				}
			}
			try
			{
				NpgsqlCommand cmd = new NpgsqlCommand(cCommandText, c, _Transaction);
				for (int i = 0; i < objValues.Count; i++)
				{
					// values bind by position as p0, p1 ..., matching the @pN in the text; null is
					// sent as DBNull.
					cmd.Parameters.AddWithValue("p" + i, objValues[i] ?? DBNull.Value);
				}
				List<object[]> r = new List<object[]>();
				using (NpgsqlDataReader d = cmd.ExecuteReader())
				{
					// names are added before any row, so with an empty list passed in, name i
					// belongs to value i of each row.
					for (int i = 0; objNames != null && i < d.FieldCount; i++)
					{
						objNames.Add(d.GetName(i));
					}
					while (d.Read())
					{
						object[] v = new object[d.FieldCount];
						d.GetValues(v);
						r.Add(v);
					}
				}
				return r;
			}
			finally
			{
				// a writeable connection stays open even after an exception, so the caller still
				// has to Commit, RollBack or Close.
				if (!Writeable)
				{
					c.Close();
				}
			}
		}

		public List<string> KeyColumns(string cTable)
		{
			// the name is lowered before the regclass cast so unquoted table names match; names
			// come back upper-cased for the callers' comparisons, and a table with no primary key
			// gives an empty list.
			return Execute("SELECT a.attname FROM pg_index i JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = ANY(i.indkey)"
				+ " WHERE i.indisprimary AND i.indrelid = lower(@p0)::regclass", new List<object> { cTable })
				.Select(x => ((string)x[0]).ToUpper()).ToList();
		}

		private static List<PropertyInfo> Columns(Type objType)
		{
			// this order sets the SELECT list, the INSERT columns and the @p numbers of
			// SaveChanges, and element 0 names the table.
			return objType.GetProperties().Where(x => x.IsDefined(typeof(AttributeMapping), true)).ToList();
		}

		private static AttributeMapping Mapping(PropertyInfo objProperty)
		{
			return (AttributeMapping)objProperty.GetCustomAttributes(typeof(AttributeMapping), true)[0];
		}

		private string KeyWhere(EntityObject objEntity, List<object> objValues)
		{
			Condition c = new Condition();
			List<string> k = KeyColumns(Mapping(Columns(objEntity.GetType())[0]).TableName);
			// key values are read from the entity's current properties, so a changed key property
			// makes UPDATE or DELETE address the row with the new key.
			foreach (PropertyInfo p in Columns(objEntity.GetType()).Where(x => k.Contains(Mapping(x).ColumnName.ToUpper())))
			{
				c.Equals(Mapping(p).ColumnName, p.GetValue(objEntity));
			}
			// key values are appended after any already in objValues; SaveChanges relies on this
			// to number them after the column values.
			return " WHERE " + c.ToSql(objValues);
		}

		private List<EntityObject> Select(Type objType, string cWhere, List<object> objValues, string cOrderBy, int iTop)
		{
			List<PropertyInfo> f = Columns(objType);
			string cSql = "SELECT " + string.Join(", ", f.Select(x => Mapping(x).ColumnName)) + " FROM " + Mapping(f[0]).TableName
				+ cWhere + cOrderBy + (iTop > 0 ? " LIMIT " + iTop : "");
			List<EntityObject> r = new List<EntityObject>();
			foreach (object[] v in Execute(cSql, objValues))
			{
				EntityObject e = (EntityObject)Activator.CreateInstance(objType);
				for (int i = 0; i < f.Count; i++)
				{
					// NULL becomes "" for string and the default for value types, e.g. 0 or
					// DateTime.MinValue; other values go through Convert.ChangeType to the
					// property type.
					f[i].SetValue(e, v[i] is DBNull ? (f[i].PropertyType == typeof(string) ? "" : Activator.CreateInstance(f[i].PropertyType))
						: Convert.ChangeType(v[i], f[i].PropertyType));
				}
				e.Verified = true;
				r.Add(e);
			}
			return r;
		}

		public void RetrieveEntity(EntityObject objEntity)
		{
			List<object> v = new List<object>();
			List<EntityObject> r = Select(objEntity.GetType(), KeyWhere(objEntity, v), v, "", 1);
			// with no row found the entity and its Verified flag stay as they were.
			if (r.Count > 0)
			{
				foreach (PropertyInfo p in Columns(objEntity.GetType()))
				{
					// copies into the caller's instance so references already held to it see the
					// row.
					p.SetValue(objEntity, p.GetValue(r[0]));
				}
				objEntity.Verified = true;
			}
		}

		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve objCriteria)
		{
			List<object> v = new List<object>();
			string w = objCriteria.Root.ToSql(v);
			return Select(objCriteria.EntityType, w == "" ? "" : " WHERE " + w, v, objCriteria.OrderByText, objCriteria.Top);
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria) where T : EntityObject
		{
			return RetrieveEntitys(objCriteria).Cast<T>().ToList();
		}

		public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria)
		{
			// this changes the caller's criteria object, so Top stays 1 afterwards.
			objCriteria.Top = 1;
			return RetrieveEntitys(objCriteria).FirstOrDefault();
		}

		// inserts an entity not yet read from the database, else updates its row by key
		public void SaveChanges(EntityObject objEntity)
		{
			List<PropertyInfo> f = Columns(objEntity.GetType());
			// e.g. columns A, B, C with key A give "SET A = @p0, B = @p1, C = @p2 WHERE (A =
			// @p3)", the key value bound again after the column values.
			List<object> v = f.Select(x => x.GetValue(objEntity)).ToList();
			string cTable = Mapping(f[0]).TableName;
			if (objEntity.Verified)
			{
				Execute("UPDATE " + cTable + " SET " + string.Join(", ", f.Select((x, i) => Mapping(x).ColumnName + " = @p" + i))
					+ KeyWhere(objEntity, v), v);
			}
			else
			{
				Execute("INSERT INTO " + cTable + " (" + string.Join(", ", f.Select(x => Mapping(x).ColumnName)) + ") VALUES ("
					+ string.Join(", ", f.Select((x, i) => "@p" + i)) + ")", v);
			}
			// a second save of the same object then updates the row just inserted.
			objEntity.Verified = true;
		}

		public void DeleteEntity(EntityObject objEntity)
		{
			List<object> v = new List<object>();
			Execute("DELETE FROM " + Mapping(Columns(objEntity.GetType())[0]).TableName + KeyWhere(objEntity, v), v);
		}

		public void Commit()
		{
			if (_Transaction != null)
			{
				_Transaction.Commit();
			}
			Close();
		}

		public void RollBack()
		{
			Close();
		}

		// what is not committed is rolled back with the connection
		public void Close()
		{
			if (_Connection != null)
			{
				_Connection.Close();
			}
			// cleared so the next Execute opens a new connection and, when Writeable, a new
			// transaction.
			_Connection = null;
			_Transaction = null;
		}
	}

	/// <summary>
	/// Open reads every row at once; Top trims the buffered rows afterwards, not in the query.
	/// </summary>
	public class QueryRows
	{
		public string CommandText = "";
		public int Top;
		private StreamContext _Trans;
		private List<object[]> _Rows;
		private int _Position;

		public QueryRows(StreamContext objTrans)
		{
			_Trans = objTrans;
		}

		public void Open()
		{
			// no values are bound, so CommandText can hold no @pN placeholders.
			_Rows = _Trans.Execute(CommandText, new List<object>());
			if (Top > 0)
			{
				_Rows = _Rows.Take(Top).ToList();
			}
			_Position = 0;
		}

		public bool EOF
		{
			// needs Open first; after Close the rows are null.
			get { return _Position >= _Rows.Count; }
		}

		public object this[int iIndex]
		{
			get { return _Rows[_Position][iIndex]; }
		}

		public void MoveNext()
		{
			_Position++;
		}

		public void Close()
		{
			_Rows = null;
		}
	}
}
