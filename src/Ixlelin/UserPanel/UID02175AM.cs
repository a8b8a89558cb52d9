/*
 * Business logic for a maintenance screen over ATVITBM records keyed by ATVIT_CODE. It checks
 * screen rights, validates and defaults fields, fills a search grid, steps through single records,
 * and adds, updates or deletes a record through the shared transaction. Initialize must run once
 * the base class holds its transaction, live block and logon id, because it copies them into the
 * helper objects every other method uses. Each public method hands back the entity it received,
 * with problems appended to its Exceptions list instead of thrown, so callers must inspect that
 * list. AddNew and Update run Verify first, so its checks gate every write.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
	public class UID02175AM : BLogic
	{

		#region Declaration
		private const string ZFILE_NAME = "UID02175AM";
		private const string IXLELIN_EDITION = "MIN" ; 

		/// <summary>
		/// Scratch query state that Verify, Update and Delete overwrite on each call, and whose
		/// condition Retrieves also overwrites; no method depends on a value another left behind.
		/// </summary>
		CriteriaRetrieve objRetrieveEntity;
		List<EntityObject> objEntityContainer;
		Condition objCondition;

		/// <summary>
		/// These helpers hold no transaction or logon context until Initialize copies it into them.
		/// </summary>
		ZZDefault objDefault = new ZZDefault();
		ZZDataPermission _DataPermission = new ZZDataPermission();
		ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		ZZSetting _Setting = new ZZSetting();
		XConvert _Convert = new XConvert();
		#endregion

		#region Constructor
		/// <summary>
		/// Points default lookups at screen UID02175A; Default depends on this being set.
		/// </summary>
		public UID02175AM()
		{
			this.objDefault.UID_CODE = "UID02175A";
		}
		#endregion

		#region Initialization
		/// <summary>
		/// Copies the base context into each helper, then loads data access rights for table
		/// ATVITBM. TABLE_NAME on the permission helper is shared and later switched by other
		/// methods, so code needing ATVITBM rules sets it again before use.
		/// </summary>
		public void Initialize()
		{
			this.objDefault.ZZLiveBlock = this.ZZLiveBlock;
			this.objDefault.Trans = base.Trans;
			this.objDefault.ZZLOGON_ID = this.ZZLOGON_ID;

			this._Convert.ZZLiveBlock = base.ZZLiveBlock;
			this._Convert.Trans = base.Trans;

			this._DataPermission.ZZLiveBlock = this.ZZLiveBlock;
			this._DataPermission.Trans = base.Trans;
			this._DataPermission.TABLE_NAME = "ATVITBM";
			this._DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
			this._DataPermission.DataAccessRight();

			this._DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
			this._DocsPermission.Trans = base.Trans;

            this._Setting.ZZLOGON_ID = this.ZZLOGON_ID;
			this._Setting.Trans = base.Trans;
		}
		#endregion

		#region Default
		#region < Verify >
		/// <summary>
		/// Errors accumulate rather than stopping at the first: an empty code and an empty first
		/// name each add DataMiss, and a bad stage adds DataNotFd carrying the stage code.
		/// STAGE_CODE is checked only when given, by fetching at most one STAGETM row under the
		/// user's data permission.
		/// </summary>
		public UID02175AE Verify(UID02175AE _Entity)
		{
			_Entity.ATVIT_CODE = _Entity.ATVIT_CODE.Trim();

			if (Util.IsNullOrEmpty(_Entity.ATVIT_CODE) )
			{
				_Entity.Exceptions.Add(new LogisticException("ATVIT_CODE","DataMiss",""));
			}

			if (Util.IsNullOrEmpty(_Entity.ATVIT_NAME01) )
			{
				_Entity.Exceptions.Add(new LogisticException("ATVIT_NAME01","DataMiss",""));
			}

			// FK STAGE_CODE[] > STAGE_CODE

			if (! Util.IsNullOrEmpty(_Entity.STAGE_CODE))
			{ 
				objRetrieveEntity = new CriteriaRetrieve(typeof(STAGETMEntity));
				// One row is enough, because only the existence of the stage matters.
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("STAGE_CODE", _Entity.STAGE_CODE);

				// Switches permission rules to STAGETM; the helper keeps this table name after
				// Verify returns.
				this._DataPermission.TABLE_NAME = "STAGETM";
				this._DataPermission.AccessCondition(objCondition);

				objEntityContainer = Trans.RetrieveEntitys( objRetrieveEntity );

				if (objEntityContainer.Count == 0)
				{
					_Entity.Exceptions.Add(new LogisticException("STAGE_CODE","DataNotFd",_Entity.STAGE_CODE));
				}
				else
				{
					STAGETMEntity c = (STAGETMEntity) objEntityContainer[0];
					
					// A row that comes back without Verified set is reported exactly like a
					// missing one.
					if (c.Verified)
					{
						// Replaces the caller's value with the stage code as stored.
						_Entity.STAGE_CODE = c.STAGE_CODE;
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("STAGE_CODE", "DataNotFd", _Entity.STAGE_CODE));
					}
				}
			}    

			return _Entity;		
		}

		/// <summary>
		/// Returns a new list in input order holding the same entity instances, each changed in
		/// place; an empty input gives an empty list.
		/// </summary>
		public List<UID02175AE> Verify(List<UID02175AE> _Entitys)
		{
			List<UID02175AE> c = new List<UID02175AE>();

			foreach (UID02175AE _Entity in _Entitys)
			{
				c.Add(Verify(_Entity));
			}

			return(c);
		}
		#endregion

		#region < Default >
		/// <summary>
		/// Passes each field's current value to the default helper for screen UID02175A, which
		/// returns the value to keep; the same four fields are handled here as in Retrieves.
		/// </summary>
		public UID02175AE Default(UID02175AE _Entity)
		{

			_Entity.ATVIT_CODE = objDefault.getDefault("ATVIT_CODE", _Entity.ATVIT_CODE);
			_Entity.ATVIT_NAME01 = objDefault.getDefault("ATVIT_NAME01", _Entity.ATVIT_NAME01);
			_Entity.STAGE_CODE = objDefault.getDefault("STAGE_CODE", _Entity.STAGE_CODE);
			_Entity.ATVIT_RMKS = objDefault.getDefault("ATVIT_RMKS", _Entity.ATVIT_RMKS);

			return(_Entity);		
		}

		public List<UID02175AE> Default(List<UID02175AE> _Entitys)
		{
			List<UID02175AE> c = new List<UID02175AE>();

			foreach (UID02175AE _Entity in _Entitys)
			{
				c.Add(Default(_Entity));
			}

			return(c);
		}
		#endregion

		#region < Search >
		/// <summary>
		/// Builds the grid for the search view: query QID02175A is prepared for this screen,
		/// narrowed by up to three filter pairs from the event data, and each result row becomes
		/// one grid row with its key data attached.
		/// </summary>
		public UID02175AE Search (XEventArgs objEventArgs, UID02175AE _Entity )
		{	

			if (! this._DocsPermission.AccessRight("UID02175A", this.ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02175A", "NotAccessRight", ""));
				return(_Entity);
			}

			ZZSQLStatement objSQLStatement = new ZZSQLStatement();
			objSQLStatement.Trans = base.Trans;
			objSQLStatement.UID_CODE = "UID02175A";
			objSQLStatement.ZZLiveBlock = this.ZZLiveBlock;
			// The statement is restricted to one row more than requested, so a Top of 20 becomes
			// 21.
			objSQLStatement.Restrict = objEventArgs.Top + 1;
			objSQLStatement.Process("QID02175A");

			ZZQLite objQLite = objSQLStatement.oZZQLite;
			// Filter pairs T1/V1 to T3/V3 are taken from the event data and added as extra where
			// clauses.
			objQLite.AddXWhereClause("",objEventArgs.Data["T1"],objEventArgs.Data["V1"]);
			objQLite.AddXWhereClause("",objEventArgs.Data["T2"],objEventArgs.Data["V2"]);
			objQLite.AddXWhereClause("",objEventArgs.Data["T3"],objEventArgs.Data["V3"]);

			objQLite.Make();

			QueryRows objResult = new QueryRows(Trans);
			objResult.CommandText = objQLite.SQLStatement;
			objResult.Top = 10;
			objResult.Open();

			Wxf objWxf = new Wxf();
			// Grid columns are declared from the attribute mappings before any row is added, and
			// in the same order as the query's columns.
			objWxf.XDeclareStart();

			foreach (AttributeMapping f in objQLite.AttributeMappings)
			{
				objWxf.XDeclare(f);
			}
			objWxf.XDeclareFinal();
            
			ZZCOLUMN f1 = new ZZCOLUMN();
			f1.Trans = base.Trans;

		    string vPK_DATA;
            object v;
            int i;

            while (!objResult.EOF)
            {
                vPK_DATA = "";
                objWxf.AddNew();

                i = 0;
                // Values are read by position, so the i-th mapping must match the i-th result
                // column.
                foreach (AttributeMapping f in objQLite.AttributeMappings)
                {
                    v = objResult[i];
                    objWxf[f.Name] = v;

                    // Column metadata is loaded for each mapped column to learn whether it belongs
                    // to the primary key.
                    f1.getDefault(f.TableName, f.ColumnName);
                    if (f1.PK_COLUMN_BIT)
                    {
                        if (vPK_DATA != "")
                        {
                            vPK_DATA = vPK_DATA + "|";
                        }
                        // Each key pair is Base64 encoded and pairs are joined with "|"; key
                        // columns A=1 and B=x give Base64("A=1")|Base64("B=x"). The Base64
                        // alphabet has no "|", so the separator cannot occur inside an encoded
                        // pair.
                        vPK_DATA = vPK_DATA + ZZGeneral.Base64Encoder(f.ColumnName + "=" + v);
                    }
                    i = i + 1;
                }

                // Every row carries its key string before Update commits it to the grid.
                objWxf.PK_DATA = vPK_DATA;
                objWxf.Update();
                objResult.MoveNext();
            }
            objResult.Close();

			_Entity.Wxf = objWxf;
			
			return(_Entity);		
		}
		#endregion

		#region < Retrieves >
		/// <summary>
		/// Loads one record for navigation: UDEF_CODE picks the filter and sort order, and the
		/// first row returned fills the entity. The ZZOrderByAsc setting flips every comparison and
		/// order together, so next, previous, first and last follow the configured direction.
		/// </summary>
		public UID02175AE Retrieves (XEventArgs objEventArgs, UID02175AE _Entity )
		{	

			if (! _DocsPermission.AccessRight("UID02175A", this.ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02175A", "NotAccessRight", ""));
				return(_Entity);
			}

			CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(ATVITBMEntity));
			objRetrieveEntity.Top = objEventArgs.Top;
			objCondition = objRetrieveEntity.NewCondition();
			
			bool vOrderByAsc = this._Setting.getBoolean("ZZOrderByAsc", "YES");
            string vColumn;
            string vData;
			Condition objMultiCondition;

            switch (objEventArgs.UDEF_CODE)
			{
				case "FIRST":
					objRetrieveEntity.OrderBy("ATVIT_CODE", vOrderByAsc );
					break;
				case "LAST":
					// LAST reverses the sort so the far end of the list comes back as the top row.
					objRetrieveEntity.OrderBy("ATVIT_CODE", !vOrderByAsc );
					break;
				case "NEXT":
					// NEXT starts after P_DATA when it is set, else after the current code;
					// ascending with current code "B" and codes A, B, C, the condition > "B"
					// sorted ascending returns "C".
					if (_Entity.P_DATA == "")
					{
						if (vOrderByAsc)
						{
							objCondition.GreaterThan("ATVIT_CODE", _Entity.ATVIT_CODE);
						}
						else
						{
							objCondition.LessThan("ATVIT_CODE", _Entity.ATVIT_CODE);
						}
					}
					else
					{
						if (vOrderByAsc)
						{
							objCondition.GreaterThan("ATVIT_CODE", _Entity.P_DATA);
						}
						else
						{
							objCondition.LessThan("ATVIT_CODE", _Entity.P_DATA);
						}
					}
					
					objRetrieveEntity.OrderBy("ATVIT_CODE", vOrderByAsc );
					break;
				case "PREV":
					// PREV takes codes on the near side, sorted the other way so the closest comes
					// first: ascending, current "C", codes A and B give "B".
					if (vOrderByAsc)
					{
						objCondition.LessThan("ATVIT_CODE", _Entity.ATVIT_CODE);
					}
					else
					{
						objCondition.GreaterThan("ATVIT_CODE", _Entity.ATVIT_CODE);
					}
					
					objRetrieveEntity.OrderBy("ATVIT_CODE", !vOrderByAsc );
					break;
				case "CANCEL":
					objRetrieveEntity.OrderBy("ATVIT_CODE", vOrderByAsc );
					break;
				case "LOOKUP":
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
					// Each ';'-separated column name gets an expression matched against the same
					// lookup data, placed in a nested condition when the event data has more than
					// one entry and directly on the main condition otherwise.
					vColumn = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
					vData = objEventArgs.Data["LOOKUP_DATA"];

                    vColumn = vColumn + ";";

                    foreach (string vColumnItem in vColumn.Split(';'))
                    {
					    if (objEventArgs.Data.Count > 1)
					    {
						    objMultiCondition = objCondition.NewCondition();
						    objMultiCondition.Expression( vColumnItem ,  vData  );
					    }
					    else
					    {
						    objCondition.Expression( vColumnItem ,  vData  );
					    }
                    }

	                objRetrieveEntity.OrderBy("ATVIT_CODE", vOrderByAsc );
	                break;
				case "ACTIVETAB":
					// With no code the query is unfiltered and the sort decides which record
					// appears.
					if (_Entity.ATVIT_CODE != "")
					{
						objCondition.Equals("ATVIT_CODE", _Entity.ATVIT_CODE);
					}

					objRetrieveEntity.OrderBy("ATVIT_CODE", vOrderByAsc );
					break;
                default:
                    if (_Entity.ATVIT_CODE != "")
                    {
                        objCondition.Equals("ATVIT_CODE", _Entity.ATVIT_CODE);
                    }

                    objRetrieveEntity.OrderBy("ATVIT_CODE", vOrderByAsc);
                    break;
			}			                     

			// The user's data permission is added to the condition for every action before the
			// query runs.
			this._DataPermission.AccessCondition(objCondition);

			List<ATVITBMEntity> _Results = Trans.RetrieveEntitys<ATVITBMEntity>( objRetrieveEntity );

			ZZTrace.Debug(ZFILE_NAME, "...123456...[" + _Results.Count);

			// How an empty result is reported depends on the action: NEXT gives DataEOF, PREV
			// gives DataBOF, FIRST or LAST give DataBlank, LOOKUP and ACTIVETAB return the entity
			// untouched, and CANCEL just marks it Verified.
			if (_Results.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
			{
				_Entity.Exceptions.Add(new LogisticException("ATVIT_CODE","DataEOF","DataEOF"));
				return(_Entity);
			}
			if (_Results.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
			{
				_Entity.Exceptions.Add(new LogisticException("ATVIT_CODE","DataBOF","DataBOF"));
				return(_Entity);
			}
			if (_Results.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
			{
				_Entity.Exceptions.Add(new LogisticException("ATVIT_CODE","DataBlank","DataBlank"));
				return(_Entity);
			}
			if (_Results.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
			{
				return(_Entity);
			}
			if (_Results.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
			{
				return(_Entity);
			}
			if (_Results.Count == 0)
			{
				if (objEventArgs.UDEF_CODE == "CANCEL")
				{
					_Entity.DATA_STATUS_CODE = "Verified";
				}
			}
            else
            {
                ATVITBMEntity c = _Results[0];

				ZZTrace.IXLELIN_DEBUG_LOG = true; 

				// Only the first row is used; audit dates are turned into display strings and
				// security codes copied for the screen.
				_Entity.ATVIT_CODE = c.ATVIT_CODE;
	            _Entity.ATVIT_NAME01 = c.ATVIT_NAME01;
	            _Entity.STAGE_CODE = c.STAGE_CODE;
	            _Entity.ATVIT_RMKS = c.ATVIT_RMKS;

				_Entity.UZADD_DATE = _Convert.ToDateTimeString(c.ZADD_DATE);
				_Entity.UZADD_USER = c.ZADD_USER;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString(c.ZCHG_DATE);
				_Entity.UZCHG_USER = c.ZCHG_USER;

				_Entity.USECURITY_CODE1 = c.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = c.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = c.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = c.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = c.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = c.ZSECURITY_CODE6;

				_Entity.DATA_STATUS_CODE = "Verified";
			}
			
			return(_Entity);		
		}
		#endregion

		#region < AddNew >
		/// <summary>
		/// Adds one record: requires ADDNEW right, passes Verify, rejects a code that already
		/// exists, then stamps creation data and the user's security codes before saving.
		/// </summary>
		public UID02175AE AddNew(UID02175AE _Entity )
		{
			if (! this._DocsPermission.AccessRight("UID02175A", this.ZZLOGON_ID, "ADDNEW"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02175A", "NotAddnewRight", ""));
				return(_Entity);
			}

			// Marks the entity with the action being performed.
			_Entity.ATVT_CODE = "ADDNEW";
			 
			_Entity = Verify(_Entity);

			if ( _Entity.Exceptions.Count > 0 ) 
			{
				return(_Entity);
			}

			ATVITBMEntity objEntity = new ATVITBMEntity();

			ZZHDKeyLib _KeyLib = new ZZHDKeyLib();
			_KeyLib.Trans = base.Trans;

			#region < Retrieve >
			objEntity.ATVIT_CODE = _Entity.ATVIT_CODE;
			base.Trans.RetrieveEntity(objEntity);
			// A load that comes back Verified means the code is taken, reported as DataExist with
			// the code.
			if (objEntity.Verified)
			{
				_Entity.Exceptions.Add(new LogisticException("ATVIT_CODE","DataExist", _Entity.ATVIT_CODE));
				return ( _Entity );
			}
            #endregion

            #region < Process SecurityCode >

			objEntity.ZADD_DATE = DateTime.Now;
			objEntity.ZADD_USER = ZZLOGON_ID;


			// TABLE_NAME is reset because Verify may have left it at STAGETM; reloading rights
			// refreshes ACCESS_AUTH, from which the new record takes its security codes and right.
			_DataPermission.TABLE_NAME = "ATVITBM";
			_DataPermission.DataAccessRight();

			objEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			objEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			objEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			objEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			objEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			objEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			objEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

			// Audit and security values are copied back so the screen can show them without
			// another read.
			_Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
			_Entity.UZADD_USER = objEntity.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
			_Entity.UZCHG_USER = objEntity.ZCHG_USER;

			_Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

			#endregion

            #region < Process Maintain >


			objEntity.ATVIT_CODE = _Entity.ATVIT_CODE;
			
			objEntity.ATVIT_NAME01 = _Entity.ATVIT_NAME01;
			
			objEntity.STAGE_CODE = _Entity.STAGE_CODE;
			
			objEntity.ATVIT_RMKS = _Entity.ATVIT_RMKS;
			
			#endregion

			
			base.Trans.SaveChanges(objEntity);
			// DATA_STATUS_CODE becomes Verified only after SaveChanges returns.
			_Entity.DATA_STATUS_CODE = "Verified";
			return(_Entity);
		}
		#endregion

		#region < Update >
		/// <summary>
		/// Changes one existing record: requires UPDATE right, passes Verify, then loads the row by
		/// code under update permission and overwrites its editable fields.
		/// </summary>
		public UID02175AE Update(UID02175AE _Entity)
		{
			if (! this._DocsPermission.AccessRight("UID02175A", this.ZZLOGON_ID, "UPDATE"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02175A", "NotUpdateRight", ""));
				return(_Entity);
			}

			_Entity.ATVT_CODE = "UPDATE";

			if (_Entity.ATVIT_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("ATVIT_CODE", "DataMiss", ""));
			}

            _Entity = Verify(_Entity);

			if ( _Entity.Exceptions.Count > 0 ) 
			{
				return(_Entity);
			}

			#region < Retrieve >
			objRetrieveEntity = new CriteriaRetrieve(typeof(ATVITBMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("ATVIT_CODE", _Entity.ATVIT_CODE);

			// TABLE_NAME goes back to ATVITBM because Verify, just called, switched it to STAGETM;
			// UpdateCondition limits the lookup so a row outside the user's update scope reads as
			// DataNotFd.
			this._DataPermission.TABLE_NAME = "ATVITBM";
			this._DataPermission.UpdateCondition(objCondition);

			EntityObject objIEntity = base.Trans.RetrieveEntity( objRetrieveEntity );

			if (objIEntity != null) 
			{
				ATVITBMEntity c = (ATVITBMEntity)objIEntity;

				if (c.Verified)
				{
                    #region < Process SecurityCode >
					// Only change date and user are stamped; creation data and security codes on
					// the row stay as stored.
					c.ZCHG_DATE = DateTime.Now;
					c.ZCHG_USER = ZZLOGON_ID;

					#endregion
					
                    #region < Process Maintain >

					c.ATVIT_CODE = _Entity.ATVIT_CODE;

					c.ATVIT_NAME01 = _Entity.ATVIT_NAME01;

					c.STAGE_CODE = _Entity.STAGE_CODE;

					c.ATVIT_RMKS = _Entity.ATVIT_RMKS;

					#endregion

					base.Trans.SaveChanges(c);					

					// Audit and security fields are echoed from the saved row, so the screen shows
					// stored creation data as well.
					_Entity.UZADD_DATE = _Convert.ToDateTimeString(c.ZADD_DATE);
					_Entity.UZADD_USER = c.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString(c.ZCHG_DATE);
					_Entity.UZCHG_USER = c.ZCHG_USER;

					_Entity.USECURITY_CODE1 = c.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = c.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = c.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = c.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = c.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = c.ZSECURITY_CODE6;

					_Entity.DATA_STATUS_CODE = "Verified";
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("ATVIT_CODE","DataNotFd",""));
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("ATVIT_CODE","DataNotFd",""));
			}
			#endregion
			
			return(_Entity);
		}
		#endregion

		#region < Delete >
		/// <summary>
		/// Removes one record by code under delete permission; an empty code, a missing row and an
		/// unverified row each return an error. Success leaves Exceptions empty and
		/// DATA_STATUS_CODE unchanged.
		/// </summary>
		public UID02175AE Delete(UID02175AE _Entity)
		{

			if (! this._DocsPermission.AccessRight("UID02175A", this.ZZLOGON_ID, "DELETE"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02175A", "NotDeleteRight", ""));
				return(_Entity);
			}

            _Entity.ATVT_CODE = "DELETE";

			// This check runs without Verify, so only the code is required for a delete.
			if (_Entity.ATVIT_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("ATVIT_CODE", "DataMiss", ""));
				return(_Entity);
			}

			#region < Retrieve >
			objRetrieveEntity = new CriteriaRetrieve(typeof(ATVITBMEntity));

			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("ATVIT_CODE", _Entity.ATVIT_CODE);

			// DeleteCondition limits the lookup to rows the user may delete.
			this._DataPermission.DeleteCondition(objCondition);

			EntityObject objIEntity = base.Trans.RetrieveEntity( objRetrieveEntity );

			if (objIEntity != null) 
			{
				if (objIEntity.Verified)
				{
					base.Trans.DeleteEntity(objIEntity);
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("ATVIT_CODE","DataNotFd",""));
					return(_Entity);
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("ATVIT_CODE","DataNotFd",""));
			}
			#endregion
			
			return(_Entity);
		}
		#endregion
		#endregion

        #region < UserDefine >
        /// <summary>
        /// No custom action is handled here; the entity comes back unchanged.
        /// </summary>
        public UID02175AE UserDefine(XEventArgs objEventArgs, UID02175AE _Entity)
        {
            return _Entity;
        }
        #endregion
	}
}
