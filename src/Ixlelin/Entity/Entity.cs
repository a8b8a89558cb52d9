/*
 * mapped entity classes for the ATVITBM and STAGETM tables, each property naming its column so
 * StreamContext can build its statements by reflection. String fields start at "" so a new
 * instance returns no null strings, and DateTime fields start at DateTime.MinValue, which
 * XConvert.ToDateTimeString shows as "".
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// StreamContext takes the table from the first mapped property and the key from the database's
	/// primary key, not from anything declared here.
	/// </summary>
	public class ATVITBMEntity : EntityObject
	{
		private string _ATVIT_CODE = "";
		private string _ATVIT_NAME01 = "";
		private string _STAGE_CODE = "";
		private string _ATVIT_RMKS = "";
		/// <summary>
		/// a NULL date read back by StreamContext also becomes default(DateTime), the same as this
		/// unset value.
		/// </summary>
		private DateTime _ZADD_DATE;
		private string _ZADD_USER = "";
		private DateTime _ZCHG_DATE;
		private string _ZCHG_USER = "";
		/// <summary>
		/// ZZDataPermission adds equality terms on these ZSECURITY_CODE1 to ZSECURITY_CODE6
		/// columns, using only those the user's permission row sets.
		/// </summary>
		private string _ZSECURITY_CODE1 = "";
		private string _ZSECURITY_CODE2 = "";
		private string _ZSECURITY_CODE3 = "";
		private string _ZSECURITY_CODE4 = "";
		private string _ZSECURITY_CODE5 = "";
		private string _ZSECURITY_CODE6 = "";
		/// <summary>
		/// a NULL read back becomes 0.
		/// </summary>
		private int _ZSECURITY_RIGHT;

		/// <summary>
		/// TableName has to be the same on each property, since only the first one read is used for
		/// the table.
		/// </summary>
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

		[AttributeMapping(TableName="ATVITBM",ColumnName="ZADD_DATE")]
		public DateTime ZADD_DATE
		{
			get{ return _ZADD_DATE;}
			set{ _ZADD_DATE = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="ZADD_USER")]
		public string ZADD_USER
		{
			get{ return _ZADD_USER;}
			set{ _ZADD_USER = value;}
		}

		/// <summary>
		/// SaveChanges writes every mapped property, so both date pairs are sent on each save
		/// whatever their values.
		/// </summary>
		[AttributeMapping(TableName="ATVITBM",ColumnName="ZCHG_DATE")]
		public DateTime ZCHG_DATE
		{
			get{ return _ZCHG_DATE;}
			set{ _ZCHG_DATE = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="ZCHG_USER")]
		public string ZCHG_USER
		{
			get{ return _ZCHG_USER;}
			set{ _ZCHG_USER = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1
		{
			get{ return _ZSECURITY_CODE1;}
			set{ _ZSECURITY_CODE1 = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2
		{
			get{ return _ZSECURITY_CODE2;}
			set{ _ZSECURITY_CODE2 = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3
		{
			get{ return _ZSECURITY_CODE3;}
			set{ _ZSECURITY_CODE3 = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4
		{
			get{ return _ZSECURITY_CODE4;}
			set{ _ZSECURITY_CODE4 = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5
		{
			get{ return _ZSECURITY_CODE5;}
			set{ _ZSECURITY_CODE5 = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6
		{
			get{ return _ZSECURITY_CODE6;}
			set{ _ZSECURITY_CODE6 = value;}
		}

		[AttributeMapping(TableName="ATVITBM",ColumnName="ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT
		{
			get{ return _ZSECURITY_RIGHT;}
			set{ _ZSECURITY_RIGHT = value;}
		}
	}

	/// <summary>
	/// with one mapped column, an UPDATE sets STAGE_CODE from this object and, if STAGE_CODE is the
	/// primary key, also finds the row by it.
	/// </summary>
	public class STAGETMEntity : EntityObject
	{
		private string _STAGE_CODE = "";

		[AttributeMapping(TableName="STAGETM",ColumnName="STAGE_CODE")]
		public string STAGE_CODE
		{
			get{ return _STAGE_CODE;}
			set{ _STAGE_CODE = value;}
		}
	}
}
