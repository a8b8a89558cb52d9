/*
 * Runs xUnit tests of UID02175AM against the IXLELIN database. Parallel runs are off because every
 * test shares that one database. Each test is reseeded by Db.Reset with rows A01, A02 and A03. M
 * builds a model, E builds an entity, Retrieve runs a browse action, and Error flattens the
 * returned exceptions for comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.Tests
{
	/// <summary>
	/// Both test classes use these helpers, and each statement opens its own StreamContext on
	/// IXLELIN.
	/// </summary>
	public static class Db
	{
		// what the host sets for a web application, so that the configuration of a page request reads its web.config
		static Db()
		{
			AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
			AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
			AppDomain.CurrentDomain.SetData(".appVPath", "/");
		}

		/// <summary>
		/// Clears rows and permissions and sets every ZZSETTING value to 'YES', which undoes any
		/// setting a test changed. It then seeds A01 Alpha S01, A02 Beta S02 and A03 Gamma S01, the
		/// rows the assertions rely on.
		/// </summary>
		public static void Reset()
		{
			Sql("DELETE FROM ATVITBM; DELETE FROM ZZDATAPERMISSION; DELETE FROM ZZCDF; UPDATE ZZSETTING SET SETTING_VALUE = 'YES';"
				+ " INSERT INTO ATVITBM (ATVIT_CODE, ATVIT_NAME01, STAGE_CODE) VALUES ('A01', 'Alpha', 'S01'), ('A02', 'Beta', 'S02'), ('A03', 'Gamma', 'S01')");
		}

		/// <summary>
		/// The parameter list is always empty, so the SQL text must carry its own literal values.
		/// </summary>
		public static void Sql(string cSql)
		{
			new StreamContext("IXLELIN").Execute(cSql, new List<object>());
		}

		/// <summary>
		/// For a missing code the tests expect ATVIT_CODE to read as "", and they use that to prove
		/// a row is absent.
		/// </summary>
		public static VContexts Row(string cCode)
		{
			return VContexts.First(new StreamContext("IXLELIN"), "SELECT * FROM ATVITBM WHERE ATVIT_CODE = @p0", cCode);
		}
	}

	public class UID02175AMTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from the seeded rows.
		/// </summary>
		public UID02175AMTests()
		{
			Db.Reset();
		}

		/// <summary>
		/// Trans and the logon must be set before Initialize. ADMIN is the default logon, and GUEST
		/// is the logon with no rights.
		/// </summary>
		private static UID02175AM M(string cLogon = "ADMIN")
		{
			UID02175AM m = new UID02175AM();
			m.Trans = new StreamContext("IXLELIN");
			m.ZZLOGON_ID = cLogon;
			m.Initialize();
			return m;
		}

		private static UID02175AE E(string cCode, string cName = "", string cStage = "")
		{
			return new UID02175AE { ATVIT_CODE = cCode, ATVIT_NAME01 = cName, STAGE_CODE = cStage };
		}

		/// <summary>
		/// UDEF_CODE picks the action: FIRST, NEXT, PREV, LAST, LOOKUP, or empty for a direct key
		/// read. cCode is the key the move starts from. A caller can pass args that already hold
		/// lookup data.
		/// </summary>
		private static UID02175AE Retrieve(string cUdef, string cCode = "", UID02175AM m = null, XEventArgs a = null)
		{
			a = a ?? new XEventArgs();
			a.UDEF_CODE = cUdef;
			return (m ?? M()).Retrieves(a, E(cCode));
		}

		/// <summary>
		/// Returns "" when there are no exceptions, so comparing with "" asserts success. Several
		/// exceptions join in order, e.g. "ATVIT_CODE:DataMiss,ATVIT_NAME01:DataMiss".
		/// </summary>
		private static string Error(UID02175AE e)
		{
			return string.Join(",", e.Exceptions.Select(x => x.Name + ":" + x.Logistic));
		}

		[Fact]
		public void BrowseWalksTheRowsAndStopsAtTheEnds()
		{
			UID02175AE e = Retrieve("FIRST");
			Assert.Equal("A01", e.ATVIT_CODE);
			Assert.Equal("Verified", e.DATA_STATUS_CODE);
			Assert.Equal("A02", Retrieve("NEXT", "A01").ATVIT_CODE);
			Assert.Equal("A02", Retrieve("PREV", "A03").ATVIT_CODE);
			Assert.Equal("A03", Retrieve("LAST").ATVIT_CODE);
			Assert.Equal("Beta", Retrieve("", "A02").ATVIT_NAME01);
			// Moving past either end reports DataEOF or DataBOF instead of a row.
			Assert.Equal("ATVIT_CODE:DataEOF", Error(Retrieve("NEXT", "A03")));
			Assert.Equal("ATVIT_CODE:DataBOF", Error(Retrieve("PREV", "A01")));
			// With ZZOrderByAsc set to NO the order reverses: FIRST gives A03, and NEXT from A02
			// gives A01.
			Db.Sql("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZOrderByAsc'");
			Assert.Equal("A03", Retrieve("FIRST").ATVIT_CODE);
			Assert.Equal("A01", Retrieve("NEXT", "A02").ATVIT_CODE);
			Db.Sql("DELETE FROM ATVITBM");
			// On an empty table the error is DataBlank, not EOF.
			Assert.Equal("ATVIT_CODE:DataBlank", Error(Retrieve("LAST")));
		}

		[Fact]
		public void LookupMatchesOneColumnOrAnyOfSeveral()
		{
			XEventArgs a = new XEventArgs();
			// "et" is matched inside ATVIT_NAME01, and only "Beta" contains it.
			a.Data["LOOKUP_DATA"] = "et";
			a.Data["LOOKUP_COLUMN_NAME"] = "ATVITBM.ATVIT_NAME01";
			Assert.Equal("A02", Retrieve("LOOKUP", "", null, a).ATVIT_CODE);
			a.Data["LOOKUP_DATA"] = "S02";
			// "S02" matches no name, and a retrieve with no match reports status Unproven.
			Assert.Equal("Unproven", Retrieve("LOOKUP", "", null, a).DATA_STATUS_CODE);
			// A list that starts with a semicolon matches any listed column: "S02" finds A02 by
			// STAGE_CODE, and "amm" finds Gamma.
			a.Data["LOOKUP_COLUMN_NAME"] = ";ATVITBM.ATVIT_CODE;ATVITBM.ATVIT_NAME01;ATVITBM.STAGE_CODE";
			Assert.Equal("A02", Retrieve("LOOKUP", "", null, a).ATVIT_CODE);
			a.Data["LOOKUP_DATA"] = "amm";
			Assert.Equal("A03", Retrieve("LOOKUP", "", null, a).ATVIT_CODE);
		}

		[Fact]
		public void AddNewWritesTheRowWithAuditAndSecurityCodes()
		{
			// The insert copies SECURITY_CODE2 and SECURITY_RIGHT from this ADMIN permission row
			// into the Z columns.
			Db.Sql("INSERT INTO ZZDATAPERMISSION (LOGON_ID, TABLE_NAME, SECURITY_CODE2, SECURITY_RIGHT) VALUES ('ADMIN', 'ATVITBM', 'HQ', 70)");
			// The key is stored trimmed, as "A09".
			UID02175AE e = M().AddNew(E(" A09 ", "New", "S02"));
			Assert.Equal("", Error(e));
			VContexts r = Db.Row("A09");
			Assert.Equal("New", r["ATVIT_NAME01"]);
			Assert.Equal("S02", r["STAGE_CODE"]);
			Assert.Equal("ADMIN", r["ZADD_USER"]);
			Assert.Equal("HQ", r["ZSECURITY_CODE2"]);
			Assert.Equal("70", r["ZSECURITY_RIGHT"]);
			Assert.NotEqual("", e.UZADD_DATE);
			Assert.Equal("ATVIT_CODE:DataExist", Error(M().AddNew(E("A01", "Again"))));
			Assert.Equal("ATVIT_CODE:DataMiss,ATVIT_NAME01:DataMiss", Error(M().AddNew(E(" "))));
			// An unknown stage fails the insert, and the next line checks that no A10 row was
			// written.
			Assert.Equal("STAGE_CODE:DataNotFd", Error(M().AddNew(E("A10", "Stage", "S99"))));
			Assert.Equal("", Db.Row("A10")["ATVIT_CODE"]);
		}

		[Fact]
		public void UpdateChangesTheRow()
		{
			UID02175AE e = M().Update(E("A02", "Beta two", "S01"));
			Assert.Equal("", Error(e));
			VContexts r = Db.Row("A02");
			Assert.Equal("Beta two", r["ATVIT_NAME01"]);
			Assert.Equal("ADMIN", r["ZCHG_USER"]);
			Assert.NotEqual("", e.UZCHG_DATE);
			Assert.Equal("ATVIT_CODE:DataNotFd", Error(M().Update(E("A99", "None"))));
		}

		[Fact]
		public void DeleteRemovesTheRow()
		{
			Assert.Equal("", Error(M().Delete(E("A02"))));
			Assert.Equal("", Db.Row("A02")["ATVIT_CODE"]);
			// Deleting twice gives DataNotFd, and a blank key gives DataMiss.
			Assert.Equal("ATVIT_CODE:DataNotFd", Error(M().Delete(E("A02"))));
			Assert.Equal("ATVIT_CODE:DataMiss", Error(M().Delete(E(""))));
		}

		[Fact]
		public void DefaultFillsOnlyEmptyFields()
		{
			// STAGE_CODE gets S01 only when it is empty, and a given S02 is kept.
			Assert.Equal("S01", M().Default(E("")).STAGE_CODE);
			Assert.Equal("S02", M().Default(E("", "", "S02")).STAGE_CODE);
		}

		[Fact]
		public void SearchFiltersTheQueryRowsWithTheirKeys()
		{
			// T1/V1 pair a column with a value. Adding T2/V2 narrows the set, and "Gam" leaves
			// only A03.
			XEventArgs a = new XEventArgs { Top = 10 };
			a.Data["T1"] = "ATVITBM.STAGE_CODE";
			a.Data["V1"] = "S01";
			Wxf w = M().Search(a, E("")).Wxf;
			Assert.Equal(new[] { "A01", "A03" }, w.Rows.Select(x => x["ATVIT_CODE"]));
			Assert.Equal("Gamma", w.Rows[1]["ATVIT_NAME01"]);
			Assert.Equal(ZZGeneral.Base64Encoder("ATVIT_CODE=A03"), w.Rows[1]["PK_DATA"]);
			a.Data["T2"] = "ATVITBM.ATVIT_NAME01";
			a.Data["V2"] = "Gam";
			Assert.Single(M().Search(a, E("")).Wxf.Rows);
		}

		[Fact]
		public void EachCallNeedsItsRight()
		{
			// With no rights, each call returns an error named after UID02175A and leaves the data
			// unchanged.
			UID02175AM m = M("GUEST");
			Assert.Equal("UID02175A:NotAccessRight", Error(Retrieve("FIRST", "", m)));
			Assert.Equal("UID02175A:NotAccessRight", Error(m.Search(new XEventArgs(), E(""))));
			Assert.Equal("UID02175A:NotAddnewRight", Error(m.AddNew(E("A09", "New"))));
			Assert.Equal("UID02175A:NotUpdateRight", Error(m.Update(E("A01", "New"))));
			Assert.Equal("UID02175A:NotDeleteRight", Error(m.Delete(E("A01"))));
			Assert.Equal("Alpha", Db.Row("A01")["ATVIT_NAME01"]);
		}

		[Fact]
		public void DataRightsHideOtherRows()
		{
			// Only A02 carries HQ, so ADMIN sees just A02. The STAGETM permission is XX, so
			// neither stage S01 nor stage S02 is found until that permission is deleted.
			Db.Sql("UPDATE ATVITBM SET ZSECURITY_CODE1 = 'HQ' WHERE ATVIT_CODE = 'A02'; UPDATE STAGETM SET ZSECURITY_CODE1 = 'HQ' WHERE STAGE_CODE = 'S02';"
				+ " INSERT INTO ZZDATAPERMISSION (LOGON_ID, TABLE_NAME, SECURITY_CODE1) VALUES ('ADMIN', 'ATVITBM', 'HQ'), ('ADMIN', 'STAGETM', 'XX')");
			try
			{
				Assert.Equal("A02", Retrieve("FIRST").ATVIT_CODE);
				Assert.Equal("ATVIT_CODE:DataEOF", Error(Retrieve("NEXT", "A02")));
				Assert.Equal("ATVIT_CODE:DataNotFd", Error(M().Update(E("A01", "Mine"))));
				Assert.Equal("ATVIT_CODE:DataNotFd", Error(M().Delete(E("A03"))));
				Assert.Equal("STAGE_CODE:DataNotFd", Error(M().Update(E("A02", "Beta", "S01"))));
				Db.Sql("DELETE FROM ZZDATAPERMISSION WHERE TABLE_NAME = 'STAGETM'");
				Assert.Equal("", Error(M().Update(E("A02", "Beta", "S02"))));
				Assert.Equal("ATVIT_CODE:DataNotFd", Error(M().Update(E("A01", "Mine", "S02"))));
			}
			finally
			{
				// Reset does not touch STAGETM, so without this the HQ code on S02 would leak into
				// later tests.
				Db.Sql("UPDATE STAGETM SET ZSECURITY_CODE1 = ''");
			}
		}
	}
}
