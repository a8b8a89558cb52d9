using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	public class ATVITBMEntity : EntityObject
	{
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ATVIT_CODE")]
		public string ATVIT_CODE { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ATVIT_NAME01")]
		public string ATVIT_NAME01 { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "STAGE_CODE")]
		public string STAGE_CODE { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ATVIT_RMKS")]
		public string ATVIT_RMKS { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ZADD_DATE")]
		public DateTime ZADD_DATE { get; set; }
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ZADD_USER")]
		public string ZADD_USER { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ZCHG_DATE")]
		public DateTime ZCHG_DATE { get; set; }
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ZCHG_USER")]
		public string ZCHG_USER { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1 { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2 { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3 { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4 { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5 { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6 { get; set; } = "";
		[AttributeMapping(TableName = "ATVITBM", ColumnName = "ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT { get; set; }
	}

	public class STAGETMEntity : EntityObject
	{
		[AttributeMapping(TableName = "STAGETM", ColumnName = "STAGE_CODE")]
		public string STAGE_CODE { get; set; } = "";
	}
}
