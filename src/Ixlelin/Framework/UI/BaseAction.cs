/*
 * screen request handling over ASP.NET. ProcessRequest calls OnInit, then Process, which reads
 * ZZEventArgs and ZZVIEW_STATUS_CODE to pick one of the abstract handlers, then Render, which
 * writes the page to the response. XStatus, XLiveManagement, ZZCaptions, WebPanels and dbTab carry
 * the window status, live block rows, captions and values kept across posts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.UI
{
	// the start of a screen: web.config registers its action as the handler of the screen's page
	public abstract class BaseAction : IHttpHandler
	{
		public StreamContext Trans;
		public string DbName = "";
		public string ZZEventArgs = "";
		public string ZZVIEW_STATUS_CODE = "";

		public bool IsReusable
		{
			// false, so ASP.NET creates a new action for each request and fields such as Trans
			// hold one request's state.
			get { return false; }
		}

		public void ProcessRequest(HttpContext objHttpContext)
		{
			// OnInit has to set Trans, ZZEventArgs and the view status, since Process reads them
			// next and Render sees what the handlers left.
			OnInit(objHttpContext);
			Process();
			HtmlTextWriter w = new HtmlTextWriter(objHttpContext.Response.Output);
			Render(w);
			w.Flush();
		}

		public abstract void OnInit(HttpContext objHttpContext);
		public abstract void Render(HtmlTextWriter objTextWriter);
		public abstract void OnRetrieve(string cDefined_Code);
		public abstract void OnDefault();
		public abstract void OnAddNew();
		public abstract void OnUpdate();
		public abstract void OnDelete();
		public abstract void OnUserDef(string cAction_Code, string cDefined_Code);

		// ZZEventArgs is ACTION:CODE
		public virtual void Process()
		{
			// the added ':' makes two parts always, e.g. "RETRIEVE:LOOKUP" gives RETRIEVE and
			// "LOOKUP" and "DEFAULT" gives DEFAULT and ""; TrimEnd also drops any colons the code
			// itself ends with.
			string[] a = (ZZEventArgs + ":").Split(new char[] { ':' }, 2);
			string cCode = a[1].TrimEnd(':');
			switch (a[0])
			{
				case "":
					OnRetrieve("");
					break;
				case "RETRIEVE":
					OnRetrieve(cCode);
					break;
				case "DEFAULT":
					OnDefault();
					break;
				case "ADDNEW":
					OnAddNew();
					break;
				case "UPDATE":
					OnUpdate();
					break;
				case "DELETE":
					OnDelete();
					break;
				case "SAVE":
					// SAVE with any other view status runs no handler.
					if (ZZVIEW_STATUS_CODE == "ADDNEW")
					{
						OnAddNew();
					}
					else if (ZZVIEW_STATUS_CODE == "UPDATE")
					{
						OnUpdate();
					}
					break;
				default:
					// an action with no case of its own, e.g. "PRINT:X", reaches OnUserDef as
					// "PRINT" and "X".
					OnUserDef(a[0], cCode);
					break;
			}
		}
	}

	// the window's status: a key not set reads the request; the window writes every key back as a hidden field
	public class XStatus : VContexts
	{
		private HttpRequest _Request;

		public void OnInit(HttpContext objHttpContext)
		{
			_Request = objHttpContext.Request;
		}

		public new string this[string cKey]
		{
			get
			{
				// the first read stores the request value, so later reads return it and any value
				// set earlier wins; OnInit has to run before reading an unset key.
				if (!ContainsKey(cKey))
				{
					base[cKey] = _Request[cKey] ?? "";
				}
				return base[cKey];
			}
			set { base[cKey] = value; }
		}
	}

	// the sign-in of the larger program writes ZZLIVE; the seeded live block DEMO stands in for it
	public class XLiveManagement
	{
		/// <summary>
		/// one instance per application domain, so its DbName is shared by every request.
		/// </summary>
		private static XLiveManagement _Instance = new XLiveManagement();
		public string DbName = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public VContexts this[string cLiveBlock]
		{
			// each read runs the query again on a new non-writeable context, which opens and
			// closes its own connection.
			get { return VContexts.First(new StreamContext(DbName), "SELECT * FROM ZZLIVE WHERE LIVE_BLOCK = @p0", cLiveBlock); }
		}
	}

	public class ZZCaptions
	{
		public string DbName = "";
		private VContexts _Captions = new VContexts();

		public void LoadCaption()
		{
			foreach (VContexts c in VContexts.Select(new StreamContext(DbName), "SELECT * FROM ZZCAPTION"))
			{
				// keys are UID_CODE.LABEL_ID; a repeated key keeps the last row.
				_Captions[c["UID_CODE"] + "." + c["LABEL_ID"]] = c["CAPTION"];
			}
		}

		public string Caption(string cUID_CODE, string cLabelId)
		{
			string c = _Captions[cUID_CODE + "." + cLabelId];
			// a missing or empty caption falls back to the label id.
			return c == "" ? cLabelId : c;
		}
	}

	// values of a screen kept across posts in the hidden field ZZPanels
	public class WebPanels : VContexts
	{
		public string this[string cUID_CODE, string cKey]
		{
			get { return this[cUID_CODE + "." + cKey]; }
			set { this[cUID_CODE + "." + cKey] = value; }
		}

		public void setValue(string cUID_CODE, string cKey, VContexts objValues)
		{
			foreach (KeyValuePair<string, string> p in objValues)
			{
				this[cUID_CODE + "." + cKey + "." + p.Key] = p.Value;
			}
		}

		public VContexts getVContexts(string cUID_CODE, string cKey)
		{
			// the trailing dot keeps "S1.A." from matching "S1.AB.X"; e.g. "S1.A.X" = "1" comes
			// back as X = "1".
			string k = cUID_CODE + "." + cKey + ".";
			VContexts v = new VContexts();
			foreach (KeyValuePair<string, string> p in this.Where(x => x.Key.StartsWith(k)))
			{
				v[p.Key.Substring(k.Length)] = p.Value;
			}
			return v;
		}

		public void OnInit()
		{
			// ToString writes this field as base64 pieces joined by '|', a character base64 never
			// holds, so the split is exact.
			Spliter s = new Spliter(ZZGeneral.XRequest("ZZPanels"));
			s.DecodeBase64 = true;
			s.Split();
			foreach (KeyValuePair<string, string> p in s)
			{
				this[p.Key] = p.Value;
			}
		}

		public override string ToString()
		{
			// key and value are encoded together; Spliter cuts at the first '=', so values may
			// hold '=' but keys must not.
			return string.Join("|", this.Select(p => ZZGeneral.Base64Encoder(p.Key + "=" + p.Value)));
		}
	}

	public class dbTab
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public WebPanels Panels;

		public void Create()
		{
			// starts empty; OnInit is a separate call that loads the posted values.
			Panels = new WebPanels();
		}
	}
}
