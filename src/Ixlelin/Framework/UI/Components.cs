/*
 * HTML form pieces written straight to a TextWriter. AComponent writes a caption cell and an input
 * whose value falls back to the posted field of the same name, and its subclasses override Field
 * for other input kinds. XForm orders the fields by Index, adds the security and audit captions
 * last, and breaks table rows at NEW_LINE. WebBrowser, WebOption and WebLookup render datalists,
 * selects and the quick lookup box. dbToolbar loads ZZBTNS rows through ZZBTNS and hands them to
 * WebBTNS, which renders those matching the window's view status; XDepend and ZZCDF load
 * per-screen rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI
{
	// a field of a form: editable when the window's view status is in its STATUS_CODE list, hidden for HIDDEN
	public class AComponent
	{
		public string Name = "";
		public string OnBlurEvents = "";
		public int Length;
		public int Height;
		public int Decimal_Point;
		public string STATUS_CODE = "";
		public bool Compulsory;
		public string Caption = "";
		public int COLSPAN;
		public int ROWSPAN;
		public int Index;
		public bool NEW_LINE;
		public bool NEW_CELL;
		public bool LINE_REVEAL;
		protected string Type = "text";
		private string _Text;

		public string Text
		{
			// only null falls back to the request; a Text set to "" stays "".
			get { return _Text ?? ZZGeneral.XRequest(Name); }
			set { _Text = value; }
		}

		public static bool InList(string cList, string cValue)
		{
			// commas on both sides match whole items: ("ADDNEW,UPDATE", "UPDATE") is true,
			// ("ADDNEW", "ADD") false, a space after a comma stops a match, and ("", "") is true.
			return ("," + cList + ",").Contains("," + cValue + ",");
		}

		public static string E(string cText)
		{
			return HttpUtility.HtmlEncode(cText);
		}

		public void Render(TextWriter w, Window objWindow)
		{
			if (STATUS_CODE == "HIDDEN")
			{
				// a hidden field writes no cell, so it takes no place in the table row.
				w.Write(Input("hidden", ""));
				return;
			}
			w.Write("<td>" + E(Caption) + (Compulsory ? " *" : "") + "</td><td>");
			Field(w, objWindow, InList(STATUS_CODE, objWindow.VIEW_STATUS_CODE) ? "" : " readonly");
			w.Write("</td>");
		}

		protected virtual void Field(TextWriter w, Window objWindow, string cReadOnly)
		{
			// maxlength only when Length > 0; the onblur script is HTML-encoded into its
			// attribute.
			w.Write(Input(Type, cReadOnly + (Length > 0 ? " maxlength=" + Length : "") + (OnBlurEvents == "" ? "" : " onblur=\"" + E(OnBlurEvents) + "\"")));
		}

		protected string Input(string cType, string cMore)
		{
			// the value is HTML-encoded; type, name and cMore are written as given, unquoted.
			return "<input type=" + cType + " name=" + Name + " value=\"" + E(Text) + "\"" + cMore + ">";
		}
	}

	public class WebTextBox : AComponent
	{
		public WebBrowser Browser;
		public string UGET_CODE = "";

		protected override void Field(TextWriter w, Window objWindow, string cReadOnly)
		{
			// the list attribute ties the input to the datalist written right after it with id
			// Name + "_List".
			base.Field(w, objWindow, cReadOnly + (Browser == null ? "" : " list=" + Name + "_List"));
			if (Browser != null)
			{
				Browser.Render(w, Name + "_List", objWindow.Trans);
			}
		}
	}

	public class WebMemoBox : AComponent
	{
		protected override void Field(TextWriter w, Window objWindow, string cReadOnly)
		{
			// Length sets the columns; the height is fixed at 3 rows.
			w.Write("<textarea name=" + Name + " rows=3 cols=" + Length + cReadOnly + ">" + E(Text) + "</textarea>");
		}
	}

	public class WebDateBox : AComponent
	{
		public WebDateBox()
		{
			Type = "date";
		}
	}

	public class WebFloatBox : AComponent
	{
		public WebFloatBox()
		{
			// written after "type=" unquoted, this yields two attributes, type=number and
			// step=any.
			Type = "number step=any";
		}
	}

	public class WebCheckBox : AComponent
	{
		protected override void Field(TextWriter w, Window objWindow, string cReadOnly)
		{
			// checked only for exactly "YES"; readonly has no effect on a checkbox, so a click
			// that returns false keeps it fixed, and an unchecked box posts nothing, so its Text
			// reads "".
			w.Write("<input type=checkbox name=" + Name + " value=YES" + (Text == "YES" ? " checked" : "") + (cReadOnly == "" ? "" : " onclick=\"return false\"") + ">");
		}
	}

	public class WebHideBox : AComponent
	{
	}

	public class WebCaption : AComponent
	{
		protected override void Field(TextWriter w, Window objWindow, string cReadOnly)
		{
			// a span is not posted, so the value comes from Text as set or from a request field of
			// this name.
			w.Write("<span id=" + Name + ">" + E(Text) + "</span>");
		}
	}

	// offers the values of ACTIVE_FIELD (TABLE.COLUMN) as a datalist
	public class WebBrowser
	{
		public string UGET_CODE = "";
		public string Data_Viewer = "";
		public string ACTIVE_FIELD = "";

		public void Render(TextWriter w, string cId, StreamContext objTrans)
		{
			// ACTIVE_FIELD needs a dot, e.g. "STAGETM.STAGE_CODE" gives "SELECT DISTINCT
			// STAGE_CODE AS V FROM STAGETM ORDER BY 1"; V is read back through the
			// case-insensitive row.
			string[] f = ACTIVE_FIELD.Split('.');
			w.Write("<datalist id=" + cId + ">");
			foreach (VContexts v in VContexts.Select(objTrans, "SELECT DISTINCT " + f[1] + " AS V FROM " + f[0] + " ORDER BY 1"))
			{
				w.Write("<option value=\"" + AComponent.E(v["V"]) + "\">");
			}
			w.Write("</datalist>");
		}
	}

	public class WebOption
	{
		public string Name = "";
		public string STATUS_CODE = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		private List<string[]> _Options = new List<string[]>();
		private string _Text;

		public string Text
		{
			get { return _Text ?? ZZGeneral.XRequest(Name); }
			set { _Text = value; }
		}

		public void Add(string cValue, string cCaption)
		{
			_Options.Add(new string[] { cValue, cCaption });
		}

		public void Render(TextWriter w)
		{
			if (STATUS_CODE == "HIDDEN")
			{
				// hidden posts the first option's value, not Text, so at least one option has to
				// be added.
				w.Write("<input type=hidden name=" + Name + " value=\"" + AComponent.E(_Options[0][0]) + "\">");
				return;
			}
			w.Write("<select name=" + Name + ">");
			foreach (string[] o in _Options)
			{
				// an option is selected when its value equals Text exactly.
				w.Write("<option value=\"" + AComponent.E(o[0]) + "\"" + (o[0] == Text ? " selected" : "") + ">" + AComponent.E(o[1]) + "</option>");
			}
			w.Write("</select>");
		}
	}

	public class WebLookup
	{
		public string UGET_CODE = "";
		public StreamContext Trans;
		public string DbName = "";
		public WebOption XWebOption;
		private string _Text;

		public string Text
		{
			// reads the posted Txt_Quick_Data written by the input below, so the search text
			// survives the post.
			get { return _Text ?? ZZGeneral.XRequest("Txt_Quick_Data"); }
			set { _Text = value; }
		}

		public void Render(TextWriter w)
		{
			w.Write("<div>");
			XWebOption.Render(w);
			// the button posts RETRIEVE:LOOKUP, which BaseAction.Process routes to
			// OnRetrieve("LOOKUP").
			w.Write("<input name=Txt_Quick_Data value=\"" + AComponent.E(Text) + "\"><button type=button onclick=\"ZZAct('RETRIEVE:LOOKUP','VIEW')\">Lookup</button></div>");
		}
	}

	public class XForm
	{
		public string UID_CODE = "";
		public string DbName = "";
		public List<VContexts> Depends = new List<VContexts>();
		private List<AComponent> _Objects = new List<AComponent>();
		private List<AComponent> _AuthObjects = new List<AComponent>();

		public void AddObject(AComponent objComponent)
		{
			_Objects.Add(objComponent);
		}

		// the security and audit captions, after the fields
		public void AuthObject(AComponent objComponent)
		{
			_AuthObjects.Add(objComponent);
		}

		public void AddXDepend(List<VContexts> objDepends)
		{
			// replaces the list rather than adding to it.
			Depends = objDepends;
		}

		public void Render(TextWriter w, Window objWindow)
		{
			w.Write("<table><tr>");
			// OrderBy is stable, so equal Index values keep their add order; auth captions follow
			// in add order.
			foreach (AComponent o in _Objects.OrderBy(x => x.Index).Concat(_AuthObjects))
			{
				// a hidden field writes no cell, so it also starts no new row.
				if (o.NEW_LINE && o.STATUS_CODE != "HIDDEN")
				{
					w.Write("</tr><tr>");
				}
				o.Render(w, objWindow);
			}
			w.Write("</tr></table>");
		}
	}

	public class XOption
	{
		public string UID_CODE = "";
		public StreamContext Trans;
	}

	public class XDepend
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public List<VContexts> Depends;

		public void Process()
		{
			Depends = VContexts.Select(Trans, "SELECT * FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE);
		}
	}

	// the screen's custom defined fields
	public class ZZCDF
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public List<VContexts> ZZCDFS;

		public void Process()
		{
			ZZCDFS = VContexts.Select(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	// the ZZBTNS rows of each ';'-separated code, those for Verified data only where the data is Verified
	public class ZZBTNS
	{
		public string BTNS_CODE = "";
		public string UID_CODE = "";
		public string BTN_CLASS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public StreamContext Trans;
		public string DATA_STATUS_CODE = "";
		public List<VContexts> BTNS;

		public void Process()
		{
			// the ';' list is bound as a text array for ANY, e.g. "A;B" matches A or B; an empty
			// class matches any class, and VERIFIED_ONLY rows come only when the status is exactly
			// "Verified".
			BTNS = VContexts.Select(Trans, "SELECT * FROM ZZBTNS WHERE BTNS_CODE = ANY(@p0) AND (@p1 = '' OR BTN_CLASS_CODE = @p1)"
				+ " AND (NOT VERIFIED_ONLY OR @p2 = 'Verified') ORDER BY ORDINAL", BTNS_CODE.Split(';'), BTN_CLASS_CODE, DATA_STATUS_CODE);
		}
	}

	public class dbToolbar
	{
		public string BTNS_CODE = "";
		public string UID_CODE = "";
		public StreamContext Trans;
		public string DATA_STATUS_CODE = "";
		public WebBTNS XWebBTNS;

		public void Process()
		{
			// BTN_CLASS_CODE is left at "", so no class filter applies.
			ZZBTNS b = new ZZBTNS { BTNS_CODE = BTNS_CODE, UID_CODE = UID_CODE, Trans = Trans, DATA_STATUS_CODE = DATA_STATUS_CODE };
			b.Process();
			XWebBTNS = new WebBTNS { BTNS = b.BTNS };
		}
	}

	// a button sets ZZEventArgs and ZZEventStatus and posts; it shows in the view statuses it lists
	public class WebBTNS
	{
		public List<VContexts> BTNS = new List<VContexts>();

		public void Render(TextWriter w, Window objWindow)
		{
			w.Write("<div>");
			// VIEW_STATUS is a comma list checked with InList; an empty one shows only while the
			// view status is "".
			foreach (VContexts b in BTNS.Where(x => AComponent.InList(x["VIEW_STATUS"], objWindow.VIEW_STATUS_CODE)))
			{
				// EVENT_ARGS is the ACTION:CODE text BaseAction.Process dispatches on; only the
				// caption is HTML-encoded.
				w.Write("<button type=button id=" + b["BTN_CODE"] + " onclick=\"ZZAct('" + b["EVENT_ARGS"] + "','" + b["EVENT_STATUS"] + "')\">"
					+ AComponent.E(b["CAPTION"]) + "</button>");
			}
			w.Write("</div>");
		}
	}
}
