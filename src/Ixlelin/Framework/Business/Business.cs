/*
 * reads settings, defaults, permissions and stored SQL text through VContexts queries on the
 * StreamContext in each object's Trans, which has to be set before any method runs.
 * ZZDataPermission turns the user's permission row into equality terms on a Condition.
 * ZZSQLStatement loads SQL text into a ZZQLite, which parses its select list, gathers LIKE filters
 * from AddXWhereClause and builds the final text in Make.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
	public class ZZSetting
	{
		public string ZZLOGON_ID = "";
		public StreamContext Trans;

		public bool getBoolean(string cSettingCode, string cDefault)
		{
			VContexts r = VContexts.First(Trans, "SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", cSettingCode);
			// with no row the default is used; only the exact text "YES" is true, so "yes" or
			// "TRUE" give false.
			return (r.Count > 0 ? r["SETTING_VALUE"] : cDefault) == "YES";
		}
	}

	public class ZZDefault
	{
		public string UID_CODE = "";
		public string ZZLiveBlock = "";
		public StreamContext Trans;
		public string ZZLOGON_ID = "";

		public string getDefault(string cColumn, string cValue)
		{
			if (!string.IsNullOrEmpty(cValue))
			{
				return cValue;
			}
			// when no row matches, First yields an empty row and the indexer gives "".
			return VContexts.First(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1",
				UID_CODE, cColumn)["DEFAULT_VALUE"];
		}
	}

	public class ZZDocsPermission
	{
		public string ZZLiveBlock = "";
		public StreamContext Trans;

		public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRight)
		{
			return VContexts.Select(Trans, "SELECT 1 FROM ZZDOCSPERMISSION WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2",
				cUID_CODE, cLOGON_ID, cRight).Count > 0;
		}
	}

	// the user's data rights on TABLE_NAME: a row may be used when its ZSECURITY_CODEn equals each code the user's row sets
	public class ZZDataPermission
	{
		public string ZZLiveBlock = "";
		public StreamContext Trans;
		public string TABLE_NAME = "";
		public string ZZLOGON_ID = "";
		public VContexts ACCESS_AUTH = new VContexts();

		public void DataAccessRight()
		{
			// reloaded on every Restrict call; with no row every SECURITY_CODE reads "" and no
			// term is added.
			ACCESS_AUTH = VContexts.First(Trans, "SELECT * FROM ZZDATAPERMISSION WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1",
				ZZLOGON_ID, TABLE_NAME);
		}

		public void AccessCondition(Condition objCondition)
		{
			Restrict(objCondition);
		}

		public void UpdateCondition(Condition objCondition)
		{
			Restrict(objCondition);
		}

		public void DeleteCondition(Condition objCondition)
		{
			Restrict(objCondition);
		}

		private void Restrict(Condition objCondition)
		{
			DataAccessRight();
			// e.g. a row with only SECURITY_CODE2 = "A" adds the single term "ZSECURITY_CODE2 = "
			// with "A" bound.
			for (int i = 1; i <= 6; i++)
			{
				if (ACCESS_AUTH["SECURITY_CODE" + i] != "")
				{
					objCondition.Equals("ZSECURITY_CODE" + i, ACCESS_AUTH["SECURITY_CODE" + i]);
				}
			}
		}
	}

	public class ZZCOLUMN
	{
		public StreamContext Trans;
		public bool PK_COLUMN_BIT;

		public void getDefault(string cTable, string cColumn)
		{
			// the column is upper-cased to match the upper-cased names KeyColumns returns.
			PK_COLUMN_BIT = Trans.KeyColumns(cTable).Contains(cColumn.ToUpper());
		}
	}

	public class ZZSQLStatement
	{
		public StreamContext Trans;
		public string UID_CODE = "";
		public string ZZLiveBlock = "";
		public int Restrict;
		public ZZQLite oZZQLite;

		public void Process(string cUSQL_CODE)
		{
			// a missing code gives "" as the select text.
			oZZQLite = new ZZQLite(VContexts.First(Trans, "SELECT SQL_TEXT FROM ZZUSQL WHERE USQL_CODE = @p0", cUSQL_CODE)["SQL_TEXT"], Restrict);
		}
	}

	// a SELECT of TABLE.COLUMN items with the where clauses added to it
	public class ZZQLite
	{
		public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
		public string SQLStatement = "";
		private string _Select;
		private int _Restrict;
		private List<string> _Clauses = new List<string>();

		public ZZQLite(string cSelect, int iRestrict)
		{
			_Select = cSelect;
			_Restrict = iRestrict;
			int i = cSelect.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase);
			// Substring(6) skips the word SELECT; e.g. "SELECT T.A, T.B FROM T" gives T/A and T/B,
			// an item with no dot uses its name as both table and column, and a comma inside an
			// expression splits it.
			foreach (string s in cSelect.Substring(6, Math.Max(i - 6, 0)).Split(','))
			{
				string[] f = s.Trim().Split('.');
				AttributeMappings.Add(new AttributeMapping { TableName = f[0], ColumnName = f[f.Length - 1], Name = f[f.Length - 1] });
			}
		}

		public void AddXWhereClause(string cKind, string cColumns, string cValue)
		{
			if (string.IsNullOrEmpty(cColumns) || string.IsNullOrEmpty(cValue))
			{
				return;
			}
			List<string> c = new List<string>();
			// ZZLOOKUP_ANY_COLUMN takes a ';' list and OR-s one term per match; other kinds take
			// the whole text as one column, matched as TABLE.COLUMN or bare column without case,
			// and unknown names are skipped.
			foreach (string s in cKind == "ZZLOOKUP_ANY_COLUMN" ? cColumns.Split(';') : new string[] { cColumns })
			{
				AttributeMapping f = AttributeMappings.FirstOrDefault(x => string.Equals(x.TableName + "." + x.ColumnName, s, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(x.ColumnName, s, StringComparison.OrdinalIgnoreCase));
				if (f != null)
				{
					// the value is inlined as a literal, its single quotes doubled.
					c.Add(f.TableName + "." + f.ColumnName + " LIKE '%" + cValue.Replace("'", "''") + "%'");
				}
			}
			if (c.Count > 0)
			{
				_Clauses.Add("(" + string.Join(" OR ", c) + ")");
			}
		}

		public void Make()
		{
			// e.g. clauses x and y with Restrict 50 give "... WHERE (x) AND (y) ORDER BY 1 LIMIT
			// 50", ordering by the first select item.
			SQLStatement = _Select + (_Clauses.Count > 0 ? " WHERE " + string.Join(" AND ", _Clauses) : "") + " ORDER BY 1"
				+ (_Restrict > 0 ? " LIMIT " + _Restrict : "");
		}
	}

	public class ZZHDKeyLib
	{
		public StreamContext Trans;
	}
}
