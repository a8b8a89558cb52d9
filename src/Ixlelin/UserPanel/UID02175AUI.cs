/*
 * Runs one web panel's request cycle for ATVITBM records, with UID02175AE as the record that moves
 * between view and model. OnInit fills the view from the HTTP context and copies its database
 * name, event arguments and status into the base action. Process opens a writeable StreamContext,
 * hands it to the model, then calls base.Process, and always closes the transaction at the end.
 * Each handler passes the view's entity to the model and copies the returned entity back only on
 * success. Every handler ends by giving the view the model's exception list. Render pulls values
 * from the view before it writes the page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
	public class UID02175AUI:BaseAction 
	{ 
		private const string ZFILE_NAME = "UID02175AC";
		private const	string IXLELIN_EDITION = "MIN";

		/// <summary>
		/// Shared by OnRetrieve and OnUserDef, so UDEF_CODE and the lookup data set in one call
		/// stay on this instance for the model call that follows.
		/// </summary>
		XEventArgs			_XEventArgs = new XEventArgs();
		UID02175AV			_UID02175AV = new UID02175AV();
		UID02175AM			_UID02175AM = new UID02175AM();
		WebLookup			objWebLookup= new WebLookup();
		WebOption			objWebOption= new WebOption();
		WebCellsPanel		oWebWxfPanel = new WebCellsPanel();
		ZZCaptions			_Captions = new ZZCaptions();

		/// <summary>
		/// cDefined_Code picks how the search criteria are prepared before Retrieves runs; any
		/// other code, such as "NEXT" from OnDelete, goes straight to the model with the current
		/// entity.
		/// </summary>
		public override void OnRetrieve(string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			UID02175AE e = _UID02175AV.Entity;

			if(cDefined_Code == "LOOKUP")
			{	
				// A non-empty option names either one search column or the marker for searching
				// all columns; an empty option falls back to ATVIT_CODE.
				if(_UID02175AV.ZZWebOption != "")
				{
					if(_UID02175AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
					{						
						_XEventArgs.Data["LOOKUP_DATA"]		= _UID02175AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02175AV.ZZWebOption;
						_UID02175AV.ZZPanels["UID02175A","lookup"] = _UID02175AV.ZZLookup;
						_UID02175AV.ZZPanels["UID02175A","column"] = _UID02175AV.ZZWebOption;
					}
					else
					{
						// The result starts with a separator:
						// ";ATVITBM.ATVIT_CODE;ATVITBM.ATVIT_NAME01;ATVITBM.STAGE_CODE;ATVITBM.ATVIT_RMKS".
						// The panel state keeps the marker rather than this list, so ACTIVETAB
						// restores "ZZLOOKUP_ANY_COLUMN" and the list is rebuilt on the next
						// lookup.
						String cLookup_Column = "";
						cLookup_Column = cLookup_Column + ";ATVITBM.ATVIT_CODE";
						cLookup_Column = cLookup_Column + ";ATVITBM.ATVIT_NAME01";
						cLookup_Column = cLookup_Column + ";ATVITBM.STAGE_CODE";
						cLookup_Column = cLookup_Column + ";ATVITBM.ATVIT_RMKS";
						_XEventArgs.Data["LOOKUP_DATA"]		= _UID02175AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cLookup_Column;
						_UID02175AV.ZZPanels["UID02175A","lookup"] = _UID02175AV.ZZLookup;
						_UID02175AV.ZZPanels["UID02175A","column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}
				else
				{
					_XEventArgs.Data["LOOKUP_DATA"]		= _UID02175AV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "ATVIT_CODE";
					_UID02175AV.ZZPanels["UID02175A","lookup"] = _UID02175AV.ZZLookup;
					_UID02175AV.ZZPanels["UID02175A","column"] = _UID02175AV.ZZLookup;
				}
			}
			else if (cDefined_Code == "PICKUP")
			{
				// Event options are split on '|' between pairs and '=' between key and value, with
				// Base64 decoding on; the ATVIT_CODE key is the same one PK_DATA encodes.
				Spliter oOpts = new Spliter(_UID02175AV.ZZEventOpts);
				oOpts.Separator  = '|';
				oOpts.Separatorb = '=';
				oOpts.DecodeBase64 = true;
				oOpts.Split();
				e.ATVIT_CODE = oOpts["ATVIT_CODE"];
			}
			else if (cDefined_Code == "ACTIVETAB")
			{
				// Restores the lookup text, column, stage, view status and key saved under
				// "UID02175A", so returning to the tab shows the same record and search.
				_UID02175AV.ZZLookup = _UID02175AV.ZZPanels["UID02175A","lookup"];
				_UID02175AV.ZZWebOption = _UID02175AV.ZZPanels["UID02175A","column"];
				_UID02175AV.ZZEventStage = _UID02175AV.ZZPanels["UID02175A","stage"];
				oWebWxfPanel.VIEW_STATUS = _UID02175AV.ZZPanels.getVContexts("UID02175A","view_status");
			    e.ATVIT_CODE = _UID02175AV.ZZPanels["UID02175A","XATVIT_CODE"];
			}

			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE1 ");
			// The entity e passed here is the view's own entity, already changed by the PICKUP or
			// ACTIVETAB branch above.
			UID02175AE xEntity  = _UID02175AM.Retrieves(_XEventArgs,e);
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + xEntity.DATA_STATUS_CODE);
			foreach(LogisticException ex in xEntity.Exceptions)
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + ex.Name + " - " + ex.Logistic + " - " + ex.Refx);
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + xEntity.Exceptions.Count);			
			ZZTrace.Debug(ZFILE_NAME,xEntity.ATVIT_CODE);

			// In both branches the view's entity is replaced only when the model marks the result
			// "Verified"; otherwise the view keeps its previous record while the exceptions below
			// are still shown.
			if (cDefined_Code == "LOOKUP")
			{
				if(xEntity.DATA_STATUS_CODE == "Verified") 	
				{
					_UID02175AV.Entity = xEntity;
					_UID02175AV.ZZVIEW_STATUS_CODE = _UID02175AV.ZZEventStatus;
					_UID02175AV.ZZVIEW_STAGEU_CODE = _UID02175AV.ZZEventStage;
				}
			}
			else
			{
				if (xEntity.DATA_STATUS_CODE == "Verified")
				{
					_UID02175AV.Entity = xEntity;
					_UID02175AV.ZZVIEW_STATUS_CODE = _UID02175AV.ZZEventStatus;
					_UID02175AV.ZZVIEW_STAGEU_CODE = _UID02175AV.ZZEventStage;
				}
			}

			_UID02175AV.Exceptions = xEntity.Exceptions;
		}

		public override void OnDefault()
		{
			UID02175AE xEntity = _UID02175AM.Default(_UID02175AV.Entity);

			if(xEntity.Exceptions.Count == 0)
			{
				// Commit happens only when the model reported no exceptions, and before the view
				// takes the new entity; with exceptions no commit is made here.
				base.Trans.Commit();
				_UID02175AV.Entity = xEntity;
				_UID02175AV.ZZVIEW_STATUS_CODE = _UID02175AV.ZZEventStatus;
				_UID02175AV.ZZVIEW_STAGEU_CODE = _UID02175AV.ZZEventStage;
			}

			_UID02175AV.Exceptions = xEntity.Exceptions;
		}

		public override void OnUpdate()
		{
			UID02175AE xEntity = _UID02175AM.Update(_UID02175AV.Entity);	
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + xEntity.DATA_STATUS_CODE);
			foreach(LogisticException ex in xEntity.Exceptions)
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + ex.Name + " - " + ex.Logistic + " - " + ex.Refx);
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + xEntity.Exceptions.Count);			
			if(xEntity.Exceptions.Count == 0)
			{
				base.Trans.Commit();
				_UID02175AV.Entity = xEntity;
				_UID02175AV.ZZVIEW_STATUS_CODE = _UID02175AV.ZZEventStatus;
				_UID02175AV.ZZVIEW_STAGEU_CODE = _UID02175AV.ZZEventStage;
			}

			_UID02175AV.Exceptions = xEntity.Exceptions;
		}

		public override void OnAddNew()
		{
			UID02175AE xEntity = _UID02175AM.AddNew(_UID02175AV.Entity);
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + xEntity.DATA_STATUS_CODE);
			foreach(LogisticException ex in xEntity.Exceptions)
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + ex.Name + " - " + ex.Logistic + " - " + ex.Refx);
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + xEntity.Exceptions.Count);			
			if(xEntity.Exceptions.Count == 0)
			{
				base.Trans.Commit();
				_UID02175AV.Entity = xEntity;
				_UID02175AV.ZZVIEW_STATUS_CODE = _UID02175AV.ZZEventStatus;
				_UID02175AV.ZZVIEW_STAGEU_CODE = _UID02175AV.ZZEventStage;
			}

			_UID02175AV.Exceptions = xEntity.Exceptions;
		}

		public override void OnDelete()
		{
			UID02175AE xEntity = _UID02175AM.Delete(_UID02175AV.Entity);

			if(xEntity.Exceptions.Count == 0)
			{
				base.Trans.Commit();
				// After the commit the same transaction loads another record through OnRetrieve.
				// That call sets the view's exceptions, but the assignment below then replaces
				// them with the delete's empty list.
				this.OnRetrieve("NEXT");
				_UID02175AV.ZZVIEW_STATUS_CODE = _UID02175AV.ZZEventStatus;
				_UID02175AV.ZZVIEW_STAGEU_CODE = _UID02175AV.ZZEventStage;
			}

			_UID02175AV.Exceptions = xEntity.Exceptions;
		}

		/// <summary>
		/// Passes the action code, defined code, current view status and sender "UID02175A" to the
		/// model; unlike the other handlers, no commit is made here.
		/// </summary>
		public override void OnUserDef(String cAction_Code,String cDefined_Code)
		{			
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02175AV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02175A";
			UID02175AE xEntity = _UID02175AM.UserDefine(_XEventArgs,_UID02175AV.Entity);

			if(xEntity.Exceptions.Count == 0)
			{
				_UID02175AV.Entity = xEntity;
				_UID02175AV.ZZVIEW_STATUS_CODE = _UID02175AV.ZZEventStatus;
				_UID02175AV.ZZVIEW_STAGEU_CODE = _UID02175AV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME,cAction_Code + "," + cDefined_Code);
			}
			
			_UID02175AV.Exceptions = xEntity.Exceptions;
		}

		/// <summary>
		/// The order matters: the transaction must exist and be writeable before the model receives
		/// it, and the model needs ZZLiveBlock and Initialize before base.Process runs.
		/// </summary>
		public override void Process()
		{
			try
			{
				base.Trans = new StreamContext(base.DbName);
				base.Trans.Writeable = true;
				_UID02175AM.Trans = base.Trans;			
				_UID02175AM.ZZLiveBlock = _UID02175AV.ZZLiveBlock;
				_UID02175AM.Initialize();
				
				base.Process();			

				ZZTrace.Debug(ZFILE_NAME,"Process");
			}
			catch(LogisticException e)
			{
				// Logistic errors are added to the view so they are shown to the user, then the
				// transaction is rolled back; a failed rollback is only traced.
				_UID02175AV.Exceptions.Add(e);
				ZZTrace.Error(ZFILE_NAME,e);
				try
				{
					base.Trans.RollBack();
				}
				catch(Exception ee)
				{					
					ZZTrace.Error(ZFILE_NAME,ee);
				}
			}
			catch(Exception e)
			{				
				// Any other error is only traced, not added to the view, and a failed rollback is
				// ignored.
				ZZTrace.Error(ZFILE_NAME,e);
				try
				{
					base.Trans.RollBack();
				}
				catch(Exception)
				{
				}
			}			
			finally
			{
				// Close runs on success and failure alike; the null check covers the case where no
				// transaction was assigned.
				if(base.Trans != null)
				{
					base.Trans.Close();
				}
				ZZTrace.Debug(ZFILE_NAME,"Finally");
			}
		}

		public override void OnInit(HttpContext objHttpContext)
		{
			// The view must be initialised from the request first, because the lines below read
			// its database name, event arguments, status and logon id; setValue runs last.
			_UID02175AV.OnInit(objHttpContext);
			base.DbName = _UID02175AV.DbName;
			base.ZZEventArgs = _UID02175AV.ZZEventArgs;
			base.ZZVIEW_STATUS_CODE = _UID02175AV.ZZVIEW_STATUS_CODE;
			_UID02175AM.ZZLOGON_ID = _UID02175AV.ZZLOGON_ID;
			_UID02175AV.setValue();
		}

		public override void Render(HtmlTextWriter objTextWriter)
		{
			// getValue runs before Render so the output reflects the view's current values.
			_UID02175AV.getValue();
			_UID02175AV.Render(objTextWriter);
		}
	}


	/// <summary>
	/// Holds one ATVITBM row as four mapped string columns, plus status, action codes, audit and
	/// security fields. The model fills it and the panel passes it between view and model.
	/// </summary>
	public class UID02175AE:EntityObject 
	{
		public UID02175AE()
		{}
		private string _ATVIT_CODE = "";
		private string _ATVIT_NAME01 = "";
		private string _STAGE_CODE = "";
		private string _ATVIT_RMKS = "";

		[AttributeMapping(TableName="ATVITBM",ColumnName="ATVIT_CODE")]
		public string ATVIT_CODE
		{
			get{ return _ATVIT_CODE;}
			set{ _ATVIT_CODE = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="ATVIT_NAME01")]
		public string ATVIT_NAME01
		{
			get{ return _ATVIT_NAME01;}
			set{ _ATVIT_NAME01 = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="STAGE_CODE")]
		public string STAGE_CODE
		{
			get{ return _STAGE_CODE;}
			set{ _STAGE_CODE = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="ATVIT_RMKS")]
		public string ATVIT_RMKS
		{
			get{ return _ATVIT_RMKS;}
			set{ _ATVIT_RMKS = value;}
		}

		public List<LogisticException> Exceptions = new List<LogisticException>();
		private string _DATA_ATVT_CODE = "";
		/// <summary>
		/// Starts as "Unproven"; OnRetrieve accepts a result only when the model changes this to
		/// "Verified".
		/// </summary>
		private string _DATA_STATUS_CODE = "Unproven";
		private string _ATVT_CODE = "";
		private string _P_DATA = "";
		private Wxf _Wxf = new Wxf();
		public string DATA_STATUS_CODE
		{
			get{ return _DATA_STATUS_CODE;}
			set{ _DATA_STATUS_CODE = value;}
		}
		public string DATA_ATVT_CODE
		{
			get{ return _DATA_ATVT_CODE;}
			set{ _DATA_ATVT_CODE = value;}
		}
		public string ATVT_CODE
		{
			get{ return _ATVT_CODE;}
			set{ _ATVT_CODE = value;}
		}
		public string P_DATA
		{
			get{ return _P_DATA;}
			set{ _P_DATA = value;}
		}
		public Wxf Wxf
		{
			get{ return _Wxf;}
			set{ _Wxf = value;}
		}

		#region User defined properties
		/// <summary>
		/// Base64 of "ATVIT_CODE=" plus the code; for example, code "A1" encodes the text
		/// "ATVIT_CODE=A1". The PICKUP branch reads the same key back.
		/// </summary>
		public string   PK_DATA
		{
			get{ return ZZGeneral.Base64Encoder("ATVIT_CODE=" + ATVIT_CODE);}
		}
		#endregion
		private string _USECURITY_CODE1 = "";
		private string _USECURITY_CODE2 = "";
		private string _USECURITY_CODE3 = "";
		private string _USECURITY_CODE4 = "";
		private string _USECURITY_CODE5 = "";
		private string _USECURITY_CODE6 = "";
		private int _USECURITY_RIGHT = 50;
		private string _UZADD_DATE = "";
		private string _UZADD_USER = "";
		private string _UZCHG_DATE = "";
		private string _UZCHG_USER = "";

		public string USECURITY_CODE1
		{
			get{ return _USECURITY_CODE1;}
			set{ _USECURITY_CODE1 = value;}
		}

		public string USECURITY_CODE2
		{
			get{ return _USECURITY_CODE2;}
			set{ _USECURITY_CODE2 = value;}
		}

		public string USECURITY_CODE3
		{
			get{ return _USECURITY_CODE3;}
			set{ _USECURITY_CODE3 = value;}
		}

		public string USECURITY_CODE4
		{
			get{ return _USECURITY_CODE4;}
			set{ _USECURITY_CODE4 = value;}
		}

		public string USECURITY_CODE5
		{
			get{ return _USECURITY_CODE5;}
			set{ _USECURITY_CODE5 = value;}
		}

		public string USECURITY_CODE6
		{
			get{ return _USECURITY_CODE6;}
			set{ _USECURITY_CODE6 = value;}
		}

		public int USECURITY_RIGHT
		{
			get{ return _USECURITY_RIGHT;}
			set{ _USECURITY_RIGHT = value;}
		}

		public string UZADD_DATE
		{
			get{ return _UZADD_DATE;}
			set{ _UZADD_DATE = value;}
		}

		public string UZADD_USER
		{
			get{ return _UZADD_USER;}
			set{ _UZADD_USER = value;}
		}

		public string UZCHG_DATE
		{
			get{ return _UZCHG_DATE;}
			set{ _UZCHG_DATE = value;}
		}

		public string UZCHG_USER
		{
			get{ return _UZCHG_USER;}
			set{ _UZCHG_USER = value;}
		}
	}

}
