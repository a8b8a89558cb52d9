/*
 * Builds one HTML page. Window collects its parts through the Add methods, then Render writes a
 * form that posts to UID_CODE.aspx: the hidden status, toolbar, lookup, exceptions, form fields
 * and, when allowed, the grid. WebCellsPanel reads its page number in OnInit and stores its where
 * clauses. Process runs the query and tags each row with PK_DATA. Render then writes one page of
 * those rows and the page links, so Process must run before Render. The script's ZZAct fills the
 * hidden event fields and submits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI
{
	// the grid of the rows of query USQL_CODE, PageSize rows a page; a row posts RETRIEVE:PICKUP with its PK_DATA
	public class WebCellsPanel
	{
		public string ZZMUKI_EDITION = "";
		public string Name = "";
		public string UID_CODE = "";
		public string USQL_CODE = "";
		public string STATUS_CODE = "";
		public bool IsRender;
		public string DbName = "";
		public int PageSize;
		public bool WxfLook_Up;
		public StreamContext Trans;
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string ZZEventArgs = "";
		public string Pointer_Value = "";
		public VContexts VIEW_STATUS = new VContexts();
		private List<string[]> _Clauses = new List<string[]>();
		private List<AttributeMapping> _Columns;
		private List<VContexts> _Rows;

		public void OnInit(HttpContext objHttpContext)
		{
			// On a first request the field is absent and the page is stored as an empty string.
			VIEW_STATUS["PAGE"] = objHttpContext.Request[Name + "_PAGE"] ?? "";
		}

		public void AddXWhereClause(string cKind, string cColumns, string cValue)
		{
			// Clauses are kept in order and applied only inside Process, so any added after
			// Process do not affect the rows already read.
			_Clauses.Add(new string[] { cKind, cColumns, cValue });
		}

		public void Process()
		{
			ZZSQLStatement s = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE };
			s.Process(USQL_CODE);
			foreach (string[] c in _Clauses)
			{
				s.oZZQLite.AddXWhereClause(c[0], c[1], c[2]);
			}
			// Make runs after the clauses are added, so the built SQL includes them.
			s.oZZQLite.Make();
			_Columns = s.oZZQLite.AttributeMappings;
			ZZCOLUMN k = new ZZCOLUMN { Trans = Trans };
			// One ZZCOLUMN is reused: getDefault loads each column's metadata and PK_COLUMN_BIT
			// then tells whether it is a key. ToList runs this per column right away.
			List<AttributeMapping> objKeys = _Columns.Where(x => { k.getDefault(x.TableName, x.ColumnName); return k.PK_COLUMN_BIT; }).ToList();
			_Rows = VContexts.Select(Trans, s.oZZQLite.SQLStatement);
			foreach (VContexts r in _Rows)
			{
				// For key columns ID=7 and LINE=2 this gives Base64("ID=7")|Base64("LINE=2"). With
				// no key columns it is an empty string.
				r["PK_DATA"] = string.Join("|", objKeys.Select(x => ZZGeneral.Base64Encoder(x.ColumnName + "=" + r[x.ColumnName])));
			}
		}

		public void Render(TextWriter w, Window objWindow)
		{
			// Pages count from zero.
			int iPage = VIEW_STATUS.getInteger("PAGE");
			w.Write("<input type=hidden name=" + Name + "_PAGE value=" + iPage + "><table border=1><tr>");
			foreach (AttributeMapping c in _Columns)
			{
				w.Write("<th>" + AComponent.E(objWindow.Captions.Caption(UID_CODE, "lbl_" + c.ColumnName)) + "</th>");
			}
			// With PageSize 20 and page 2, rows 40 to 59 are shown.
			foreach (VContexts r in _Rows.Skip(iPage * PageSize).Take(PageSize))
			{
				// The row whose PK_DATA equals Pointer_Value gets the bold pointer class.
				w.Write("<tr onclick=\"ZZAct('RETRIEVE:PICKUP','VIEW','" + r["PK_DATA"] + "')\"" + (r["PK_DATA"] == Pointer_Value ? " class=pointer" : "") + ">");
				foreach (AttributeMapping c in _Columns)
				{
					w.Write("<td>" + AComponent.E(r[c.ColumnName]) + "</td>");
				}
				w.Write("</tr>");
			}
			w.Write("</table><div>");
			// One link per started page: 45 rows at 20 a page gives links 1, 2 and 3.
			for (int i = 0; i * PageSize < _Rows.Count; i++)
			{
				// Sets the hidden page field, then submits with an empty event and the panel's
				// status.
				w.Write("<a href=# onclick=\"document.forms[0]." + Name + "_PAGE.value=" + i + ";ZZAct('','" + VIEW_STATUS_CODE + "')\">" + (i + 1) + "</a> ");
			}
			w.Write("</div>");
		}
	}

	public class Window
	{
		// a button posts its event and status; Add (DEFAULT) posts the form's fields empty
		private const string SCRIPT = "function ZZAct(a,s,o){var f=document.forms[0];f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;"
			+ "if(o)f.ZZEventOpts.value=o;if(a=='DEFAULT')f.querySelectorAll('table [name]:not([type=checkbox])').forEach(function(e){e.value=''});"
			+ "f.submit();}function RefreshData(u,m,f){}";
		public StreamContext Trans;
		public string ZZLiveBlock = "";
		public string LOGON_LANG = "";
		public string DbName = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string UID_CODE = "";
		public string Template = "";
		public XStatus WindowsStatus = new XStatus();
		public List<LogisticException> Exceptions = new List<LogisticException>();
		public ZZCaptions Captions = new ZZCaptions();
		/// <summary>
		/// Starts empty, so OnInit works even without AddPanels.
		/// </summary>
		private WebPanels _Panels = new WebPanels();
		private WebLookup _Lookup;
		private XForm _Form;
		private WebCellsPanel _WxfPanel;
		private WebBTNS _Toolbar;

		public void AddPanels(WebPanels objPanels)
		{
			_Panels = objPanels;
		}

		public void AddLookUp(WebLookup objLookup)
		{
			_Lookup = objLookup;
		}

		public void AddWebForm(XForm objForm)
		{
			_Form = objForm;
		}

		public void AddWxfPanel(WebCellsPanel objPanel)
		{
			_WxfPanel = objPanel;
		}

		public void AddToolBar(WebBTNS objBTNS)
		{
			_Toolbar = objBTNS;
		}

		public void OnInit(HttpContext objHttpContext)
		{
			// Only the panels are initialised here; the grid's OnInit is not called.
			_Panels.OnInit();
		}

		// one page: a form posting to itself with the hidden status, the toolbar, the lookup, the exceptions, the fields and the grid
		public void Render(HtmlTextWriter w)
		{
			Captions.DbName = DbName;
			// Loaded before any Caption lookup below.
			Captions.LoadCaption();
			w.Write("<!DOCTYPE html><html><head><meta charset=utf-8><title>" + UID_CODE + "</title><style>.pointer{font-weight:bold}</style><script>"
				+ SCRIPT + "</script></head><body><form method=post action=" + UID_CODE + ".aspx>");
			// Set before the fields are written, so the next post reports a postback.
			WindowsStatus["IsPostBack"] = "YES";
			foreach (KeyValuePair<string, string> p in WindowsStatus)
			{
				// ZZEvent fields are written empty so an earlier event is not posted again; ZZAct
				// fills them by name.
				w.Write("<input type=hidden name=" + p.Key + " value=\"" + AComponent.E(p.Key.StartsWith("ZZEvent") ? "" : p.Value) + "\">");
			}
			w.Write("<input type=hidden name=ZZPanels value=\"" + _Panels + "\">");
			// Toolbar, lookup and form are used without a null check, so all three must be added
			// before Render.
			_Toolbar.Render(w, this);
			_Lookup.Render(w);
			foreach (LogisticException e in Exceptions)
			{
				w.Write("<p class=exception>" + AComponent.E(e.Name + ": " + Captions.Caption(UID_CODE, e.Logistic) + " " + e.Refx) + "</p>");
			}
			_Form.Render(w, this);
			string cLOGON_ID = XLiveManagement.getInstance()[ZZLiveBlock]["LOGON_ID"];
			// The grid appears only if one was added and this logon has ACCESS on UID_CODE.
			if (_WxfPanel != null && new ZZDocsPermission { Trans = Trans }.AccessRight(UID_CODE, cLOGON_ID, "ACCESS"))
			{
				_WxfPanel.Render(w, this);
			}
			w.Write("</form></body></html>");
		}
	}
}
