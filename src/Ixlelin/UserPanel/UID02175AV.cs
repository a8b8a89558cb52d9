/*
 * Builds and renders one record-maintenance web page on the ASP.NET platform. OnInit reads
 * per-request status values, resolves the logon id and language, loads captions and a panel
 * layout, and places several pieces on a shared Window: fixed input fields, controls for
 * database-defined custom fields, caption controls gated by a permission check, a quick-lookup
 * selector and a paged grid. setValue copies posted box text into the entity, and getValue copies
 * entity values back into the boxes and captions. Render expects OnInit to have run first, because
 * Trans, the form and the grid are set up there. It then builds the toolbar, turns the lookup
 * selection into a grid filter and writes the window's HTML.
 */
using System;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Web;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Holds one page's controls and state for one request: OnInit configures them, setValue and
    /// getValue move data between the controls and the entity, and Render writes the output.
    /// </summary>
    public class UID02175AV
    {
        /// <summary>
        /// Tag passed to every ZZTrace call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02175AV";
		private const string IXLELIN_EDITION = "MIN";
        private XForm oXForm;
        /// <summary>
        /// Created in OnInit from DbName and handed to every helper that needs data access; it
        /// stays null until OnInit runs.
        /// </summary>
        private StreamContext Trans;

        /// <summary>
        /// OnInit replaces this instance with the panels built by dbTab, and the ZZPanels setter
        /// can replace it too, so getValue and Render write into whichever instance is current.
        /// </summary>
        private WebPanels objWebPanels = new WebPanels();
        private XEventArgs objXEventArgs = new XEventArgs();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Per-request status store, initialised from the HttpContext in OnInit. setValue reads its
        /// "IsPostBack" entry, and Render writes the view codes back into it and then hands it to
        /// the window.
        /// </summary>
        private XStatus _STATUS_DATA = new XStatus();
        private WebLookup _WebLookup = new WebLookup();
        private WebOption _WebOption = new WebOption();
        private Window oWindow = new Window();
        private WebBTNS objWebBTNS = new WebBTNS();

        private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
        /// <summary>
        /// Read-only captions for the security, stage and add/change audit values. They are placed
        /// on the form only when the SECURITY_CODE access check in OnInit passes, but getValue
        /// fills their text either way.
        /// </summary>
        private WebCaption objATVITBM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objATVITBM_USECURITY_CODE2 = new WebCaption();
        private WebCaption objATVITBM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objATVITBM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objATVITBM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objATVITBM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objATVITBM_UZADD_DATE = new WebCaption();
        private WebCaption objATVITBM_UZADD_USER = new WebCaption();
        private WebCaption objATVITBM_UZCHG_DATE = new WebCaption();
        private WebCaption objATVITBM_UZCHG_USER = new WebCaption();
        private WebCaption objATVITBM_USECURITY_RIGHT = new WebCaption();
        private WebCaption objATVITBM_USTAGE_CODE = new WebCaption();

        /// <summary>
        /// Hidden box with Index 102002, which falls between the code field's 102000 and the name
        /// field's 103000. It is added whatever the permission check returns.
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        private WebCaption objATVITBM_XUID_CODE = new WebCaption();
        /// <summary>
        /// Receives one control per custom-field row read in OnInit, in the same order they are
        /// added to the form.
        /// </summary>
        private List<AComponent> _ZZCDFComponents = new List<AComponent>();

        /// <summary>
        /// Passed to the window just before Render writes its output.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();


        private string _ATVT_CODE = "";
        /// <summary>
        /// Key used for captions, panel layout, permissions, buttons and the form; OnInit reassigns
        /// the same value.
        /// </summary>
        private string UID_CODE = "UID02175A";

        private string _DbName = "";
        /// <summary>
        /// Defaults to "NONE"; the toolbar and button sets in Render read the entity's
        /// DATA_STATUS_CODE, not this field.
        /// </summary>
        private string _DATA_STATUS_CODE = "NONE";
        private string _LOGON_LANG = "";
        private string _ZZLiveBlock = "";
        private string _ZZEventOpts = "";
        private string _ZZVIEW_STATUS_CODE = "";
        private string _ZZVIEW_STAGEU_CODE = "";
        private string _ZZEventStatus = "";
        private string _ZZEventStage = "";
        private string _ZZEventArgs = "";
        private string _ZZLOGON_ID = "";

        private XConvert _Convert = new XConvert();
        private ZZCaptions _Captions = new ZZCaptions();
        /// <summary>
        /// Record shown on the page: setValue fills it, getValue reads it, and Render takes its
        /// DATA_STATUS_CODE and PK_DATA. The Entity property can swap it for another instance.
        /// </summary>
        private UID02175AE _UID02175AEntity = new UID02175AE();

        private WebTextBox objATVITBM_ATVIT_CODE = new WebTextBox();
        private WebTextBox objATVITBM_ATVIT_NAME01 = new WebTextBox();
        private WebTextBox objATVITBM_STAGE_CODE = new WebTextBox();
        private WebBrowser objATVITBM_STAGE_CODEBrw = new WebBrowser();
        private WebMemoBox objATVITBM_ATVIT_RMKS = new WebMemoBox();

        public UID02175AV()
        {
        }

        /// <summary>
        /// Copies the four input boxes into the entity. The code field gets special handling: the
        /// box text is taken first, and on a request whose status has an empty "IsPostBack" it is
        /// overwritten by a non-empty lnk_ATVITBM_ATVIT_CODE request value. For example, a first
        /// load with lnk_ATVITBM_ATVIT_CODE=A01 yields ATVIT_CODE "A01", while a postback keeps the
        /// box text.
        /// </summary>
        public void setValue()
        {

            // The box value is assigned before the request check so that the request value, when
            // present, wins.
            _UID02175AEntity.ATVIT_CODE = _Convert.ToString(objATVITBM_ATVIT_CODE.Text); if (_STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_ATVITBM_ATVIT_CODE") != "")
                {
                    _UID02175AEntity.ATVIT_CODE = ZZGeneral.XRequest("lnk_ATVITBM_ATVIT_CODE");
                }
            }
            _UID02175AEntity.ATVIT_NAME01 = _Convert.ToString(objATVITBM_ATVIT_NAME01.Text);
            _UID02175AEntity.STAGE_CODE = _Convert.ToString(objATVITBM_STAGE_CODE.Text);
            _UID02175AEntity.ATVIT_RMKS = _Convert.ToString(objATVITBM_ATVIT_RMKS.Text);
        }

        /// <summary>
        /// Reverse of setValue. It also publishes the code into the panels under "XATVIT_CODE", and
        /// fills the caption controls from the entity's security and audit values; USECURITY_RIGHT
        /// is converted with ToString.
        /// </summary>
        public void getValue()
        {
            objWebPanels[UID_CODE, "XATVIT_CODE"] = _Convert.ToString(_UID02175AEntity.ATVIT_CODE);
            objATVITBM_ATVIT_CODE.Text = _Convert.ToString(_UID02175AEntity.ATVIT_CODE);
            objATVITBM_ATVIT_NAME01.Text = _Convert.ToString(_UID02175AEntity.ATVIT_NAME01);
            objATVITBM_STAGE_CODE.Text = _Convert.ToString(_UID02175AEntity.STAGE_CODE);
            objATVITBM_ATVIT_RMKS.Text = _Convert.ToString(_UID02175AEntity.ATVIT_RMKS);
            
            objATVITBM_USECURITY_CODE1.Text = _UID02175AEntity.USECURITY_CODE1;
            objATVITBM_USECURITY_CODE2.Text = _UID02175AEntity.USECURITY_CODE2;
            objATVITBM_USECURITY_CODE3.Text = _UID02175AEntity.USECURITY_CODE3;
            objATVITBM_USECURITY_CODE4.Text = _UID02175AEntity.USECURITY_CODE4;
            objATVITBM_USECURITY_CODE5.Text = _UID02175AEntity.USECURITY_CODE5;
            objATVITBM_USECURITY_CODE6.Text = _UID02175AEntity.USECURITY_CODE6;
            objATVITBM_USECURITY_RIGHT.Text = _UID02175AEntity.USECURITY_RIGHT.ToString();
            objATVITBM_UZADD_DATE.Text = _UID02175AEntity.UZADD_DATE;
            objATVITBM_UZADD_USER.Text = _UID02175AEntity.UZADD_USER;
            objATVITBM_UZCHG_DATE.Text = _UID02175AEntity.UZCHG_DATE;
            objATVITBM_UZCHG_USER.Text = _UID02175AEntity.UZCHG_USER;
        }

        /// <summary>
        /// Wires the page in dependency order. Status data is initialised before its keys are read.
        /// Trans is created before any helper receives it. Captions are loaded before the first
        /// Caption lookup. Every control is on the form before dependencies are attached, and the
        /// window's own OnInit runs last, after the panels, lookup, form and grid have been added.
        /// </summary>
        public void OnInit(HttpContext objHttpContext)
        {
            UID_CODE = "UID02175A";
            DbName = ZZGeneral.DbName();

            _STATUS_DATA.OnInit(objHttpContext);
            // Writes the page and query codes into the status store, which Render later hands to
            // the window as WindowsStatus.
            _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
            _STATUS_DATA["ZZUSQL_CODE"] = "QID02175A";
            ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
            ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
            Trans = new StreamContext(DbName);
            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);

            XLiveManagement objXLiveManagement = XLiveManagement.getInstance();
            objXLiveManagement.DbName = DbName;
            // Logon id comes from the live-management entry keyed by ZZLiveBlock and feeds the
            // SECURITY_CODE access check below.
            ZZLOGON_ID = objXLiveManagement[ZZLiveBlock].getValue("LOGON_ID");
            // A language already present in the request status wins; only an empty value falls
            // back to the live block's LOGON_LANG.
            if (LOGON_LANG == "")
            {
                LOGON_LANG = objXLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
            }

            //DO : Load Form Caption from Database
            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;

            _Captions = new ZZCaptions();
            _Captions.DbName = DbName;

            _DocsPermission.Trans = Trans;
            //DO : Make The Form Layout from Database
            dbTab objdbTab = new dbTab();
            objdbTab.UID_CODE = UID_CODE;
            objdbTab.Trans = Trans;
            // dbTab builds the panel layout for UID_CODE; its Panels replace objWebPanels and are
            // attached to the window.
            objdbTab.Create();
            objWebPanels = objdbTab.Panels;
            oWindow.AddPanels(objWebPanels);

            oWindow.Trans = Trans;
            oWindow.ZZLiveBlock = ZZLiveBlock;
            oWindow.LOGON_LANG = LOGON_LANG;

            ZZSetting objZZSetting = new ZZSetting();
            objZZSetting.Trans = Trans;

            _Captions.LoadCaption();
			
            //DO : Initial LookUp Control
            _WebOption.Name = "Txt_Quick_Field";
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";
            bool IsANY = objZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (IsANY)
            {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }
            // These four option keys are the same column names Render joins into the any-column
            // filter list.
            _WebOption.Add("ATVITBM.ATVIT_CODE", _Captions.Caption(UID_CODE, "lbl_ATVIT_CODE"));
            _WebOption.Add("ATVITBM.ATVIT_NAME01", _Captions.Caption(UID_CODE, "lbl_ATVIT_NAME01"));
            _WebOption.Add("ATVITBM.STAGE_CODE", _Captions.Caption(UID_CODE, "lbl_STAGE_CODE"));
            _WebOption.Add("ATVITBM.ATVIT_RMKS", _Captions.Caption(UID_CODE, "lbl_ATVIT_RMKS"));
            // Lookup runs against QDD02175A. Its Text and the option Text are set through ZZLookup
            // and ZZWebOption and are read back in Render.
            _WebLookup.UGET_CODE = "QDD02175A";
            _WebLookup.Trans = Trans;
            _WebLookup.DbName = DbName;
            _WebLookup.XWebOption = _WebOption;
            oWindow.AddLookUp(_WebLookup);

            XOption objXOption = new XOption();
            objXOption.UID_CODE = UID_CODE;
            objXOption.Trans = Trans;
            XDepend objXDepend = new XDepend();
            objXDepend.UID_CODE = UID_CODE;
            objXDepend.Trans = Trans;
            ZZCDF objCDFManagement = new ZZCDF();
            objCDFManagement.UID_CODE = UID_CODE;
            objCDFManagement.Trans = Trans;

            // Fixed fields are configured one by one and added to the form. The code field (length
            // 8, compulsory) lists only ADDNEW in STATUS_CODE, while the name (40, compulsory),
            // stage code (8) and remarks (60) list "ADDNEW,UPDATE". Their Index values run 102000,
            // 103000, 107000 and 108000.
            oXForm = new XForm();
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName = DbName;
            objATVITBM_ATVIT_CODE.Name = "Txt_ATVITBM_ATVIT_CODE";
            objATVITBM_ATVIT_CODE.OnBlurEvents = "";
            objATVITBM_ATVIT_CODE.Length = 8;
            objATVITBM_ATVIT_CODE.Height = 0;
            objATVITBM_ATVIT_CODE.Decimal_Point = 0;
            objATVITBM_ATVIT_CODE.STATUS_CODE = "ADDNEW";
            objATVITBM_ATVIT_CODE.Compulsory = true;
            objATVITBM_ATVIT_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_ATVIT_CODE");
            objATVITBM_ATVIT_CODE.COLSPAN = 1;
            objATVITBM_ATVIT_CODE.ROWSPAN = 1;
            objATVITBM_ATVIT_CODE.Index = 102000;
            objATVITBM_ATVIT_CODE.NEW_LINE = true;
            objATVITBM_ATVIT_CODE.NEW_CELL = true;
            objATVITBM_ATVIT_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objATVITBM_ATVIT_CODE);
            objATVITBM_ATVIT_NAME01.Name = "Txt_ATVITBM_ATVIT_NAME01";
            objATVITBM_ATVIT_NAME01.OnBlurEvents = "";
            objATVITBM_ATVIT_NAME01.Length = 40;
            objATVITBM_ATVIT_NAME01.Height = 0;
            objATVITBM_ATVIT_NAME01.Decimal_Point = 0;
            objATVITBM_ATVIT_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
            objATVITBM_ATVIT_NAME01.Compulsory = true;
            objATVITBM_ATVIT_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_ATVIT_NAME01");
            objATVITBM_ATVIT_NAME01.COLSPAN = 1;
            objATVITBM_ATVIT_NAME01.ROWSPAN = 1;
            objATVITBM_ATVIT_NAME01.Index = 103000;
            objATVITBM_ATVIT_NAME01.NEW_LINE = true;
            objATVITBM_ATVIT_NAME01.NEW_CELL = true;
            objATVITBM_ATVIT_NAME01.LINE_REVEAL = false;
            oXForm.AddObject(objATVITBM_ATVIT_NAME01);
            objATVITBM_STAGE_CODE.Name = "Txt_ATVITBM_STAGE_CODE";
            objATVITBM_STAGE_CODE.OnBlurEvents = "";
            objATVITBM_STAGE_CODE.Length = 8;
            objATVITBM_STAGE_CODE.Height = 0;
            objATVITBM_STAGE_CODE.Decimal_Point = 0;
            objATVITBM_STAGE_CODE.STATUS_CODE = "ADDNEW,UPDATE";
            objATVITBM_STAGE_CODE.Compulsory = false;
            objATVITBM_STAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_STAGE_CODE");
            objATVITBM_STAGE_CODE.COLSPAN = 1;
            objATVITBM_STAGE_CODE.ROWSPAN = 1;
            objATVITBM_STAGE_CODE.Index = 107000;
            objATVITBM_STAGE_CODE.NEW_LINE = true;
            objATVITBM_STAGE_CODE.NEW_CELL = true;
            objATVITBM_STAGE_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objATVITBM_STAGE_CODE);
            // The stage box gets a browser bound to STAGETM.STAGE_CODE under BXD20203A. Its
            // on-blur script replaces the empty string set earlier and calls the client-side
            // RefreshData with the same code and the box's own name.
            objATVITBM_STAGE_CODE.Browser = objATVITBM_STAGE_CODEBrw;
            objATVITBM_STAGE_CODEBrw.UGET_CODE = "BXD20203A";
            objATVITBM_STAGE_CODEBrw.Data_Viewer = "";
            objATVITBM_STAGE_CODEBrw.ACTIVE_FIELD = "STAGETM.STAGE_CODE";
            objATVITBM_STAGE_CODE.OnBlurEvents = "RefreshData('BXD20203A','XREF','Txt_ATVITBM_STAGE_CODE');";
            objATVITBM_STAGE_CODE.UGET_CODE = "BXD20203A";
            objATVITBM_ATVIT_RMKS.Name = "Txt_ATVITBM_ATVIT_RMKS";
            objATVITBM_ATVIT_RMKS.OnBlurEvents = "";
            objATVITBM_ATVIT_RMKS.Length = 60;
            objATVITBM_ATVIT_RMKS.Height = 0;
            objATVITBM_ATVIT_RMKS.Decimal_Point = 0;
            objATVITBM_ATVIT_RMKS.STATUS_CODE = "ADDNEW,UPDATE";
            objATVITBM_ATVIT_RMKS.Compulsory = false;
            objATVITBM_ATVIT_RMKS.Caption = _Captions.Caption(UID_CODE, "lbl_ATVIT_RMKS");
            objATVITBM_ATVIT_RMKS.COLSPAN = 1;
            objATVITBM_ATVIT_RMKS.ROWSPAN = 1;
            objATVITBM_ATVIT_RMKS.Index = 108000;
            objATVITBM_ATVIT_RMKS.NEW_LINE = true;
            objATVITBM_ATVIT_RMKS.NEW_CELL = true;
            objATVITBM_ATVIT_RMKS.LINE_REVEAL = false;
            oXForm.AddObject(objATVITBM_ATVIT_RMKS);
            // Process loads the custom-field rows. CDF_TP_CODE picks the control type: "D" gives a
            // date box, "L" a check box, "N" a float box, and any other value, including an empty
            // one, a text box.
            objCDFManagement.Process();
            AComponent objAComponent;
            foreach (VContexts vtmpCDFManagement in objCDFManagement.ZZCDFS)
            {
                if (vtmpCDFManagement.getValue("CDF_TP_CODE") == "D")
                {
                    objAComponent = new WebDateBox();
                }
                else
                if (vtmpCDFManagement.getValue("CDF_TP_CODE") == "L")
                {
                    objAComponent = new WebCheckBox();
                }
                else
                if (vtmpCDFManagement.getValue("CDF_TP_CODE") == "N")
                {
                    objAComponent = new WebFloatBox();
                }
                else
                {
                    objAComponent = new WebTextBox();
                }
                // Names take the form "Txt_CDF_" plus the field code, so a row with CDF_CODE X1
                // gives "Txt_CDF_X1".
                objAComponent.Name = "Txt_CDF_" + vtmpCDFManagement.getValue("CDF_CODE");
                objAComponent.Length = vtmpCDFManagement.getInteger("CDF_LENGTH");
                objAComponent.Height = 1;
                objAComponent.Decimal_Point = vtmpCDFManagement.getInteger("DECIMAL_POINT");
                objAComponent.STATUS_CODE = vtmpCDFManagement.getValue("STATUS_CODE");
                // A field is compulsory exactly when its column is not nullable.
                objAComponent.Compulsory = !vtmpCDFManagement.getBoolean("COLUMN_NULLABLE");
                // A non-empty LABEL_ID is resolved through the caption table; otherwise the raw
                // CDF_NAME01 text is shown.
                if (vtmpCDFManagement.getValue("LABEL_ID") != "")
                {
                    objAComponent.Caption = _Captions.Caption(UID_CODE, vtmpCDFManagement.getValue("LABEL_ID"));
                }
                else
                {
                    objAComponent.Caption = vtmpCDFManagement.getValue("CDF_NAME01");
                }
                objAComponent.COLSPAN = 1;
                objAComponent.ROWSPAN = 1;
                // Position comes from the row's ORDINAL rather than a fixed number like the
                // built-in fields.
                objAComponent.Index = vtmpCDFManagement.getInteger("ORDINAL");
                objAComponent.NEW_LINE = true;
                objAComponent.NEW_CELL = true;
                objAComponent.LINE_REVEAL = false;
                _ZZCDFComponents.Add(objAComponent); oXForm.AddObject(objAComponent);
            }
            // Added with AuthObject rather than AddObject, and only when the logon id holds the
            // SECURITY_CODE right. NEW_LINE is set on the first of each pair (codes 1, 3, 5, the
            // right, add date, change date), so the controls lay out two per line. USTAGE_CODE is
            // explicitly kept off a new line so it sits beside USECURITY_RIGHT.
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
            {
                objATVITBM_USECURITY_CODE1.NEW_LINE = true;
                objATVITBM_USECURITY_CODE1.Name = "Txt_ATVITBM_USECURITY_CODE1";
                objATVITBM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                oXForm.AuthObject(objATVITBM_USECURITY_CODE1);
                objATVITBM_USECURITY_CODE2.Name = "Txt_ATVITBM_USECURITY_CODE2";
                objATVITBM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objATVITBM_USECURITY_CODE2);
                objATVITBM_USECURITY_CODE3.NEW_LINE = true;
                objATVITBM_USECURITY_CODE3.Name = "Txt_ATVITBM_USECURITY_CODE3";
                objATVITBM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objATVITBM_USECURITY_CODE3);
                objATVITBM_USECURITY_CODE4.Name = "Txt_ATVITBM_USECURITY_CODE4";
                objATVITBM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objATVITBM_USECURITY_CODE4);
                objATVITBM_USECURITY_CODE5.NEW_LINE = true;
                objATVITBM_USECURITY_CODE5.Name = "Txt_ATVITBM_USECURITY_CODE5";
                objATVITBM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objATVITBM_USECURITY_CODE5);
                objATVITBM_USECURITY_CODE6.Name = "Txt_ATVITBM_USECURITY_CODE6";
                objATVITBM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objATVITBM_USECURITY_CODE6);
                objATVITBM_USECURITY_RIGHT.NEW_LINE = true;
                objATVITBM_USECURITY_RIGHT.Name = "Txt_ATVITBM_USECURITY_RIGHT";
                objATVITBM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objATVITBM_USECURITY_RIGHT);
                objATVITBM_USTAGE_CODE.NEW_LINE = false;
                objATVITBM_USTAGE_CODE.Name = "Txt_ATVITBM_USTAGE_CODE";
                objATVITBM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objATVITBM_USTAGE_CODE);
                objATVITBM_UZADD_DATE.NEW_LINE = true;
                objATVITBM_UZADD_DATE.Name = "Txt_ATVITBM_UZADD_DATE";
                objATVITBM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objATVITBM_UZADD_DATE);
                objATVITBM_UZADD_USER.Name = "Txt_ATVITBM_UZADD_USER";
                objATVITBM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objATVITBM_UZADD_USER);
                objATVITBM_UZCHG_DATE.NEW_LINE = true;
                objATVITBM_UZCHG_DATE.Name = "Txt_ATVITBM_UZCHG_DATE";
                objATVITBM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objATVITBM_UZCHG_DATE);
                objATVITBM_UZCHG_USER.Name = "Txt_ATVITBM_UZCHG_USER";
                objATVITBM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objATVITBM_UZCHG_USER);
            }

            // Added outside the permission block, so every user gets this hidden box.
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            // Also outside the permission block; its text is fixed to the page code "UID02175A".
            objATVITBM_XUID_CODE.NEW_LINE = true;
            objATVITBM_XUID_CODE.Name = "Txt_ATVITBM_XUID_CODE";
            objATVITBM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            objATVITBM_XUID_CODE.Text = "UID02175A";
            oXForm.AuthObject(objATVITBM_XUID_CODE);

            _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            // Dependencies are processed after every field, including the custom ones, has been
            // added to the form.
            objXDepend.Process();
            oXForm.AddXDepend(objXDepend.Depends);

            oWindow.AddWebForm(oXForm);


            // Grid over query QID02175A, 15 rows per page, in VIEW status. Its own OnInit receives
            // the same HttpContext before WxfLook_Up is set, and the window gets it only while
            // USQL_CODE is non-empty.
            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            _WebCellsPanel.USQL_CODE = "QID02175A";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            _WebCellsPanel.PageSize = 15;
            _WebCellsPanel.OnInit(objHttpContext);
            _WebCellsPanel.WxfLook_Up = true;
            if (_WebCellsPanel.USQL_CODE != "")
            {
                oWindow.AddWxfPanel(_WebCellsPanel);
            }

            oWindow.DbName = DbName;
            oWindow.OnInit(objHttpContext);
        }

        /// <summary>
        /// Builds the toolbar, applies the lookup filter to the grid and writes the window. It
        /// reads the entity's DATA_STATUS_CODE and PK_DATA, so setValue, getValue or Entity changes
        /// should happen before this call.
        /// </summary>
        public void Render(HtmlTextWriter objTextWriter)
        {
            // Publishes the grid's current view status and the stage code into the panels.
            objWebPanels.setValue(UID_CODE, "view_status", _WebCellsPanel.VIEW_STATUS);
            objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;

            // The BASIC button set is resolved against the entity's data status; the resulting
            // XWebBTNS is what is added to the window below.
            dbToolbar objdbToolbar = new dbToolbar();
            objdbToolbar.BTNS_CODE = "BASIC;";
            objdbToolbar.UID_CODE = UID_CODE;
            objdbToolbar.Trans = Trans;
            objdbToolbar.DATA_STATUS_CODE = _UID02175AEntity.DATA_STATUS_CODE;
            objdbToolbar.Process();
            objWebBTNS = objdbToolbar.XWebBTNS;

            ZZBTNS objZZBTNSFUNS = new ZZBTNS();
            // For this page the code becomes "UID02175A_FUNS;Basic_VFS", class FUNS.
            objZZBTNSFUNS.BTNS_CODE = UID_CODE + "_FUNS;Basic_VFS";
            objZZBTNSFUNS.UID_CODE = UID_CODE;
            objZZBTNSFUNS.BTN_CLASS_CODE = "FUNS";
            objZZBTNSFUNS.Trans = Trans;
            objZZBTNSFUNS.DATA_STATUS_CODE = _UID02175AEntity.DATA_STATUS_CODE;
            objZZBTNSFUNS.Process();
            if (objZZBTNSFUNS.BTNS != null)
            {
            }
            ZZBTNS objAdvanceBTNS = new ZZBTNS();
            // For this page the code becomes "ADVANCE;UID02175A", class PRINT, and the current
            // view stage is passed in as well.
            objAdvanceBTNS.BTNS_CODE = "ADVANCE;" + UID_CODE;
            objAdvanceBTNS.UID_CODE = UID_CODE;
            objAdvanceBTNS.BTN_CLASS_CODE = "PRINT";
            objAdvanceBTNS.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            objAdvanceBTNS.Trans = Trans;
            objAdvanceBTNS.DATA_STATUS_CODE = _UID02175AEntity.DATA_STATUS_CODE;
            objAdvanceBTNS.Process();
            if (objAdvanceBTNS.BTNS != null)
            {
            }

            oWindow.AddToolBar(objWebBTNS);
            // The stage caption shows the current view stage code.
            objATVITBM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;

            // View codes are stored back into the status store and pushed into both the window and
            // the grid.
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

            _WebCellsPanel.Trans = Trans;
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = ZZEventArgs;
            // The grid's Pointer_Value is the entity's PK_DATA.
            _WebCellsPanel.Pointer_Value = _UID02175AEntity.PK_DATA;
            if (_WebCellsPanel.USQL_CODE != "")
            {
                // A filter is added only when both the selected option and the lookup text are
                // non-empty. An option text containing ';' is passed as-is under
                // ZZLOOKUP_ANY_COLUMN. Exactly "ZZLOOKUP_ANY_COLUMN" expands to
                // ";ATVITBM.ATVIT_CODE;ATVITBM.ATVIT_NAME01;ATVITBM.STAGE_CODE;ATVITBM.ATVIT_RMKS".
                // Any other value is treated as one column: option "ATVITBM.STAGE_CODE" with text
                // "S1" gives AddXWhereClause("", "ATVITBM.STAGE_CODE", "S1").
                if (_WebOption.Text != "" && _WebLookup.Text != "")
                {
                    string strtmp = "";
                    strtmp += ";" + "ATVITBM.ATVIT_CODE";
                    strtmp += ";" + "ATVITBM.ATVIT_NAME01";
                    strtmp += ";" + "ATVITBM.STAGE_CODE";
                    strtmp += ";" + "ATVITBM.ATVIT_RMKS";
                    // Logs the selected option at error level through ZZTrace.
                    ZZTrace.Error(ZFILE_NAME,"lookup_xxxxxx" + _WebOption.Text);
                    if (_WebOption.Text.IndexOf(';') >= 0)
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
                    }
                    else
                    {
                        if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                        {
                            _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", strtmp, _WebLookup.Text);
                        }
                        else
                        {
                            _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                        }
                    }
                }
            }
			// Processed after any filter clause has been added, so the clause applies to this
			// render.
			_WebCellsPanel.Process();
            // The window receives the status store, page code, data context and exception list
            // before it renders.
            oWindow.WindowsStatus = _STATUS_DATA;
            oWindow.UID_CODE = "UID02175A";
            oWindow.Template = "";
            oWindow.Trans = Trans;
            oWindow.Exceptions = Exceptions;
            oWindow.Render(objTextWriter);
        }

        /// <summary>
        /// Lets callers replace the entity that setValue, getValue and Render use.
        /// </summary>
        public UID02175AE Entity
        {
            set { _UID02175AEntity = value; }
            get { return _UID02175AEntity; }
        }

        /// <summary>
        /// Search text for the quick lookup; Render combines it with ZZWebOption to build the grid
        /// filter.
        /// </summary>
        public string ZZLookup
        {
            set { _WebLookup.Text = value; }
            get { return _WebLookup.Text; }
        }

        /// <summary>
        /// Selected lookup column, "ZZLOOKUP_ANY_COLUMN", or a ';'-separated column list; see the
        /// filter branches in Render.
        /// </summary>
        public string ZZWebOption
        {
            set { _WebOption.Text = value; }
            get { return _WebOption.Text; }
        }

        /// <summary>
        /// Replaced in OnInit by the dbTab layout, so a value set before OnInit does not survive
        /// it.
        /// </summary>
        public WebPanels ZZPanels
        {
            set { objWebPanels = value; }
            get { return objWebPanels; }
        }

        /// <summary>
        /// Overwritten in OnInit with ZZGeneral.DbName().
        /// </summary>
        public string DbName
        {
            set { _DbName = value; }
            get { return _DbName; }
        }

        /// <summary>
        /// Loaded from status data in OnInit and used as the key into live management and by the
        /// converter and window.
        /// </summary>
        public string ZZLiveBlock
        {
            set { _ZZLiveBlock = value; }
            get { return _ZZLiveBlock; }
        }

        /// <summary>
        /// Set in OnInit from the live block; used for the SECURITY_CODE access check.
        /// </summary>
        public string ZZLOGON_ID
        {
            set { _ZZLOGON_ID = value; }
            get { return _ZZLOGON_ID; }
        }

        public string ZZEventOpts
        {
            set { _ZZEventOpts = value; }
            get { return _ZZEventOpts; }
        }

        /// <summary>
        /// Loaded from status data in OnInit and written back to it in Render.
        /// </summary>
        public string ZZVIEW_STATUS_CODE
        {
            set { _ZZVIEW_STATUS_CODE = value; }
            get { return _ZZVIEW_STATUS_CODE; }
        }

        /// <summary>
        /// Loaded in OnInit. Render writes it to the stage caption, the panels, the status store,
        /// the window, the grid and the advance buttons.
        /// </summary>
        public string ZZVIEW_STAGEU_CODE
        {
            set { _ZZVIEW_STAGEU_CODE = value; }
            get { return _ZZVIEW_STAGEU_CODE; }
        }

        public string ZZEventStatus
        {
            set { _ZZEventStatus = value; }
            get { return _ZZEventStatus; }
        }

        public string ZZEventStage
        {
            set { _ZZEventStage = value; }
            get { return _ZZEventStage; }
        }

        /// <summary>
        /// Loaded from status data in OnInit and passed to the grid in Render.
        /// </summary>
        public string ZZEventArgs
        {
            set { _ZZEventArgs = value; }
            get { return _ZZEventArgs; }
        }

        /// <summary>
        /// Request-level language, with the live block as the fallback; also handed to the window.
        /// </summary>
        public string LOGON_LANG
        {
            set { _LOGON_LANG = value; }
            get { return _LOGON_LANG; }
        }

        public string ATVT_CODE
        {
            set { _ATVT_CODE = value; }
            get { return _ATVT_CODE; }
        }

        public string DATA_STATUS_CODE
        {
            set { _DATA_STATUS_CODE = value; }
            get { return _DATA_STATUS_CODE; }
        }
    }
}
