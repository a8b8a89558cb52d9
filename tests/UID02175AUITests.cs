/*
 * Runs the UID02175A page through ProcessRequest with a built HttpContext and checks the HTML it
 * writes. Db.Reset reseeds before each test. Post fills the query with IsPostBack, the event
 * arguments, the event status, the view status and the key field. Regex helpers read the rendered
 * fields, so they depend on the exact tag form: an unquoted name and a double-quoted value.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;

namespace Ixlelin.Tests
{
	// the page as the host runs it: UID02175AUI handles a request whose query carries the posted fields
	public class UID02175AUITests
	{
		public UID02175AUITests()
		{
			Db.Reset();
		}

		/// <summary>
		/// HttpContext.Current is set before ProcessRequest so that code reading the current
		/// context sees this request. The response is captured in a StringWriter.
		/// </summary>
		private static string Page(string cQuery)
		{
			StringWriter w = new StringWriter();
			HttpContext c = new HttpContext(new HttpRequest("UID02175A.aspx", "http://localhost/UID02175A.aspx", cQuery), new HttpResponse(w));
			HttpContext.Current = c;
			new UID02175AUI().ProcessRequest(c);
			return w.ToString();
		}

		/// <summary>
		/// cFields is appended as is, so it must start with "&amp;" and already be URL-encoded.
		/// </summary>
		private static string Post(string cEventArgs, string cEventStatus, string cViewStatus, string cCode, string cFields = "")
		{
			return Page("ZZLiveBlock=DEMO&IsPostBack=YES&ZZEventArgs=" + cEventArgs + "&ZZEventStatus=" + cEventStatus + "&ZZVIEW_STATUS_CODE=" + cViewStatus
				+ "&Txt_ATVITBM_ATVIT_CODE=" + cCode + cFields);
		}

		/// <summary>
		/// A failed match leaves group 1 empty, so a missing field reads as "".
		/// </summary>
		private static string Value(string cPage, string cName)
		{
			return Regex.Match(cPage, "name=" + cName + " value=\"([^\"]*)\"").Groups[1].Value;
		}

		private static string Code(string cPage)
		{
			return Value(cPage, "Txt_ATVITBM_ATVIT_CODE");
		}

		/// <summary>
		/// Looks for readonly anywhere within the same tag.
		/// </summary>
		private static bool ReadOnly(string cPage, string cColumn)
		{
			return Regex.IsMatch(cPage, "name=Txt_ATVITBM_" + cColumn + " [^>]*readonly");
		}

		[Fact]
		public void OpenShowsTheScreen()
		{
			// A first open with no postback shows A01, the Gamma row in the grid and the browse
			// buttons, but no save button.
			string p = Page("ZZLiveBlock=DEMO");
			Assert.Equal("A01", Code(p));
			Assert.Contains("Activity Name *", p);
			Assert.Contains("<option value=\"S02\">", p);
			Assert.Contains("Security Code 1", p);
			Assert.Contains("id=BTN_FIRST", p);
			Assert.DoesNotContain("id=BTN_SAVE", p);
			Assert.Contains("<td>Gamma</td>", p);
			// The lnk_ query field opens the named row directly.
			Assert.Equal("A02", Code(Page("ZZLiveBlock=DEMO&lnk_ATVITBM_ATVIT_CODE=A02")));
			p = Page("ZZLiveBlock=NONE");
			Assert.Contains("No access right", p);
			Assert.DoesNotContain("<td>Gamma</td>", p);
			// Nothing is asserted here, so the test passes as long as Process with DbName "NONE"
			// does not throw.
			UID02175AUI a = new UID02175AUI();
			a.OnInit(new HttpContext(new HttpRequest("UID02175A.aspx", "http://localhost/UID02175A.aspx", "ZZLiveBlock=DEMO"), new HttpResponse(new StringWriter())));
			a.DbName = "NONE";
			a.Process();
		}

		[Fact]
		public void BrowseButtonsMoveThroughTheRows()
		{
			Assert.Equal("A02", Code(Post("RETRIEVE:NEXT", "VIEW", "VIEW", "A01")));
			Assert.Equal("A03", Code(Post("RETRIEVE:LAST", "VIEW", "VIEW", "A01")));
			Assert.Equal("A01", Code(Post("RETRIEVE:FIRST", "VIEW", "VIEW", "A03")));
			Assert.Contains("Beginning of data", Post("RETRIEVE:PREV", "VIEW", "VIEW", "A01"));
		}

		[Fact]
		public void LookupShowsTheFirstMatchAndFiltersTheGrid()
		{
			// The S01 lookup across any column shows A01 first and filters the grid: Gamma (S01)
			// stays and Beta (S02) drops out.
			string p = Post("RETRIEVE:LOOKUP", "VIEW", "VIEW", "A01", "&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&Txt_Quick_Data=S01");
			Assert.Equal("A01", Code(p));
			Assert.Contains("<td>Gamma</td>", p);
			Assert.DoesNotContain("<td>Beta</td>", p);
		}

		[Fact]
		public void PickupOpensTheRowThatWasClicked()
		{
			// Takes the third PICKUP key in the grid, which belongs to A03, and URL-encodes it for
			// the post.
			string cKey = Regex.Matches(Page("ZZLiveBlock=DEMO"), "RETRIEVE:PICKUP','VIEW','([^']*)'")[2].Groups[1].Value;
			string p = Post("RETRIEVE:PICKUP", "VIEW", "VIEW", "A01", "&ZZEventOpts=" + HttpUtility.UrlEncode(cKey));
			Assert.Equal("A03", Code(p));
			Assert.Contains(cKey + "')\" class=pointer><td>A03", p);
		}

		[Fact]
		public void AddThenSaveWritesANewRow()
		{
			// DEFAULT with status ADDNEW opens an editable form with STAGE_CODE defaulted to S01.
			string p = Post("DEFAULT", "ADDNEW", "VIEW", "");
			Assert.Equal("ADDNEW", Value(p, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("S01", Value(p, "Txt_ATVITBM_STAGE_CODE"));
			Assert.False(ReadOnly(p, "ATVIT_CODE"));
			// A blank name keeps the page in ADDNEW and echoes the typed values, including the
			// remarks textarea.
			p = Post("SAVE", "VIEW", "ADDNEW", "A09", "&Txt_ATVITBM_ATVIT_NAME01=&Txt_ATVITBM_ATVIT_RMKS=typed");
			Assert.Contains("ATVIT_NAME01: Data missing", p);
			Assert.Equal("ADDNEW", Value(p, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("A09", Code(p));
			Assert.Contains(">typed</textarea>", p);
			p = Post("SAVE", "VIEW", "ADDNEW", "A09", "&Txt_ATVITBM_ATVIT_NAME01=New&Txt_ATVITBM_STAGE_CODE=S02");
			Assert.Equal("VIEW", Value(p, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("New", Db.Row("A09")["ATVIT_NAME01"]);
			Assert.Contains("<td>New</td>", p);
		}

		[Fact]
		public void EditThenSaveChangesTheRow()
		{
			// ZZPanels is copied from a page showing A02, so ACTIVETAB reopens A02 for update even
			// though the posted key is blank.
			string cPanels = HttpUtility.UrlEncode(Value(Page("ZZLiveBlock=DEMO&lnk_ATVITBM_ATVIT_CODE=A02"), "ZZPanels"));
			string p = Post("RETRIEVE:ACTIVETAB", "UPDATE", "VIEW", "", "&ZZPanels=" + cPanels);
			Assert.Equal("UPDATE", Value(p, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("A02", Code(p));
			Assert.True(ReadOnly(p, "ATVIT_CODE"));
			Assert.False(ReadOnly(p, "ATVIT_NAME01"));
			p = Post("SAVE", "VIEW", "UPDATE", "A02", "&Txt_ATVITBM_ATVIT_NAME01=Changed&Txt_ATVITBM_STAGE_CODE=S01");
			Assert.Equal("VIEW", Value(p, "ZZVIEW_STATUS_CODE"));
			Assert.True(ReadOnly(p, "ATVIT_NAME01"));
			Assert.Equal("Changed", Db.Row("A02")["ATVIT_NAME01"]);
		}

		[Fact]
		public void SaveIsDispatchedByTheViewStatus()
		{
			// SAVE follows the view status: VIEW writes nothing, and UPDATE on a missing key
			// reports not found. Neither inserts.
			Post("SAVE", "VIEW", "VIEW", "A09", "&Txt_ATVITBM_ATVIT_NAME01=New");
			Assert.Equal("", Db.Row("A09")["ATVIT_CODE"]);
			Assert.Contains("ATVIT_CODE: Data not found", Post("SAVE", "VIEW", "UPDATE", "A09", "&Txt_ATVITBM_ATVIT_NAME01=New"));
			Assert.Equal("", Db.Row("A09")["ATVIT_CODE"]);
		}

		[Fact]
		public void DeleteShowsTheNextRow()
		{
			// After A01 is deleted the page moves to A02, and Alpha is gone from the grid.
			string p = Post("DELETE", "VIEW", "VIEW", "A01");
			Assert.Equal("A02", Code(p));
			Assert.Equal("", Db.Row("A01")["ATVIT_CODE"]);
			Assert.DoesNotContain("<td>Alpha</td>", p);
		}

		[Fact]
		public void CancelLeavesTheEditForTheFirstRow()
		{
			// Cancel drops the unsaved name and returns to VIEW on A01, and the database keeps
			// Beta.
			string p = Post("RETRIEVE:CANCEL", "VIEW", "UPDATE", "A02", "&Txt_ATVITBM_ATVIT_NAME01=Unsaved");
			Assert.Equal("VIEW", Value(p, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("Alpha", Value(p, "Txt_ATVITBM_ATVIT_NAME01"));
			Assert.Equal("Beta", Db.Row("A02")["ATVIT_NAME01"]);
		}

		[Fact]
		public void UserDefinedActionKeepsTheEntity()
		{
			// A FUNS action returns to VIEW but keeps the typed name, with no exception rendered.
			string p = Post("FUNS:PRINT", "VIEW", "UPDATE", "A02", "&Txt_ATVITBM_ATVIT_NAME01=Typed");
			Assert.Equal("VIEW", Value(p, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("Typed", Value(p, "Txt_ATVITBM_ATVIT_NAME01"));
			Assert.DoesNotContain("class=exception", p);
		}

		[Fact]
		public void CustomFieldsRenderByTheirType()
		{
			// CDF_TP_CODE L, N, D and C render as checkbox, number, date and text inputs.
			Db.Sql("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, ORDINAL) VALUES ('UID02175A', 'FLAG', 'L', 'Flag', 1),"
				+ " ('UID02175A', 'QTY', 'N', 'Quantity', 2), ('UID02175A', 'DUE', 'D', 'Due', 3), ('UID02175A', 'NOTE', 'C', 'Note', 4)");
			string p = Page("ZZLiveBlock=DEMO");
			Assert.Contains("<input type=checkbox name=Txt_CDF_FLAG", p);
			Assert.Contains("<input type=number step=any name=Txt_CDF_QTY", p);
			Assert.Contains("<input type=date name=Txt_CDF_DUE", p);
			Assert.Contains("<input type=text name=Txt_CDF_NOTE", p);
		}

		[Fact]
		public void GridPagesKeepTheirPageAcrossPosts()
		{
			// Uses PostgreSQL lpad and generate_series to add B01 to B20, which the grid splits
			// into pages. The posted Wxf_PAGE of 1 must come back unchanged and show B13 but not
			// B12, with a link to page 2.
			Db.Sql("INSERT INTO ATVITBM (ATVIT_CODE, ATVIT_NAME01) SELECT 'B' || lpad(i::text, 2, '0'), 'Row ' || i FROM generate_series(1, 20) i");
			string p = Post("RETRIEVE:NEXT", "VIEW", "VIEW", "A01", "&Wxf_PAGE=1");
			Assert.Equal("A02", Code(p));
			Assert.Equal("1", Regex.Match(p, "name=Wxf_PAGE value=(\\d+)").Groups[1].Value);
			Assert.Contains("<td>B13</td>", p);
			Assert.DoesNotContain("<td>B12</td>", p);
			Assert.Contains(">2</a>", p);
		}
	}
}
