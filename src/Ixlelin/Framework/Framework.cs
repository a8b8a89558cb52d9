/*
 * shared helpers for the framework. VContexts is a case-insensitive string dictionary used both as
 * a query row and as a key/value bag; its static Select and First run a parameterized statement on
 * a StreamContext and store each value as invariant-culture text. Spliter parses delimited
 * KEY=value text into a VContexts, Wxf gathers declared columns and built rows, and the rest are
 * small exception, conversion, request and trace helpers.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
	public class BLogic
	{
		public StreamContext Trans;
		public string ZZLiveBlock = "";
		public string ZZLOGON_ID = "";
	}

	public class LogisticException : Exception
	{
		public string Name;
		public string Logistic;
		public string Refx;

		/// <summary>
		/// the base message is the cLogistic text.
		/// </summary>
		public LogisticException(string cName, string cLogistic, string cRefx) : base(cLogistic)
		{
			Name = cName;
			Logistic = cLogistic;
			Refx = cRefx;
		}
	}

	// a row of named values: a missing name reads ""
	public class VContexts : Dictionary<string, string>
	{
		/// <summary>
		/// case-insensitive keys let "SETTING_VALUE" find the lower-case column name PostgreSQL
		/// returns for an unquoted identifier.
		/// </summary>
		public VContexts() : base(StringComparer.OrdinalIgnoreCase)
		{
		}

		/// <summary>
		/// hides the dictionary indexer, so only through a VContexts-typed reference does a missing
		/// key read ""; through a Dictionary reference it throws KeyNotFoundException.
		/// </summary>
		public new string this[string cKey]
		{
			get { return getValue(cKey); }
			set { base[cKey] = value; }
		}

		public string getValue(string cKey)
		{
			string v;
			return TryGetValue(cKey, out v) && v != null ? v : "";
		}

		public int getInteger(string cKey)
		{
			int i;
			// empty or non-numeric text gives 0, the value TryParse leaves on failure.
			int.TryParse(getValue(cKey), out i);
			return i;
		}

		public bool getBoolean(string cKey)
		{
			string v = getValue(cKey).ToUpper();
			return v == "TRUE" || v == "YES";
		}

		public static List<VContexts> Select(StreamContext objTrans, string cCommandText, params object[] objValues)
		{
			List<string> n = new List<string>();
			List<VContexts> r = new List<VContexts>();
			foreach (object[] v in objTrans.Execute(cCommandText, objValues.ToList(), n))
			{
				VContexts c = new VContexts();
				for (int i = 0; i < n.Count; i++)
				{
					// NULL arrives as DBNull, which converts to "".
					c[n[i]] = Convert.ToString(v[i], CultureInfo.InvariantCulture);
				}
				r.Add(c);
			}
			return r;
		}

		public static VContexts First(StreamContext objTrans, string cCommandText, params object[] objValues)
		{
			// never null: no row gives a new empty VContexts.
			return Select(objTrans, cCommandText, objValues).FirstOrDefault() ?? new VContexts();
		}
	}

	public class XEventArgs
	{
		public int Top;
		public string UDEF_CODE = "";
		public string Events = "";
		public string STATUS_CODE = "";
		public string Sender = "";
		public VContexts Data = new VContexts();
	}

	public class XConvert
	{
		public string ZZLiveBlock = "";
		public StreamContext Trans;

		public string ToString(string cText)
		{
			return cText ?? "";
		}

		public string ToDateTimeString(DateTime dDate)
		{
			// MinValue stands for no date and shows as ""; other dates use a 24-hour, year-first
			// pattern.
			return dDate == DateTime.MinValue ? "" : dDate.ToString("yyyy-MM-dd HH:mm:ss");
		}
	}

	public class ZZGeneral
	{
		public static string Base64Encoder(string cText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
		}

		public static string XRequest(string cName)
		{
			// "" both outside a request and for an absent name.
			return HttpContext.Current == null ? "" : HttpContext.Current.Request[cName] ?? "";
		}

		public static string DbName()
		{
			return ConfigurationManager.AppSettings["DbName"];
		}
	}

	public class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG;

		public static void Debug(string cFile, string cText)
		{
			if (IXLELIN_DEBUG_LOG)
			{
				Console.Error.WriteLine(cFile + ": " + cText);
			}
		}

		public static void Error(string cFile, object objError)
		{
			Console.Error.WriteLine(cFile + ": " + objError);
		}
	}

	public class Wxf
	{
		public List<AttributeMapping> Columns = new List<AttributeMapping>();
		public List<VContexts> Rows = new List<VContexts>();
		private VContexts _Row;

		public void XDeclareStart()
		{
			Columns.Clear();
			Rows.Clear();
		}

		public void XDeclare(AttributeMapping objMapping)
		{
			Columns.Add(objMapping);
		}

		public void XDeclareFinal()
		{
		}

		public void AddNew()
		{
			_Row = new VContexts();
		}

		public object this[string cName]
		{
			// AddNew has to run first; Update adds the same instance, so call AddNew again before
			// each new row.
			set { _Row[cName] = Convert.ToString(value, CultureInfo.InvariantCulture); }
		}

		public string PK_DATA
		{
			set { _Row["PK_DATA"] = value; }
		}

		public void Update()
		{
			Rows.Add(_Row);
		}
	}

	// reads "KEY=value" pieces, each base64 encoded when DecodeBase64, joined by Separator
	public class Spliter : VContexts
	{
		public char Separator = '|';
		public char Separatorb = '=';
		public bool DecodeBase64;
		private string _Text;

		public Spliter(string cText)
		{
			_Text = cText ?? "";
		}

		public void Split()
		{
			foreach (string s in _Text.Split(Separator))
			{
				string p = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(s)) : s;
				int i = p.IndexOf(Separatorb);
				// i > 0 drops pieces with no separator or an empty key; e.g. "A=1|B=x=y" gives A =
				// "1" and B = "x=y". Empty text gives one empty piece, which is dropped.
				if (i > 0)
				{
					this[p.Substring(0, i)] = p.Substring(i + 1);
				}
			}
		}
	}
}
