-- Schema and seed of screen UID02175A (activity master), loaded into database ixlelin by ixlelin.sh
DO $$ BEGIN
	IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'ixlelin') THEN
		CREATE ROLE ixlelin LOGIN PASSWORD 'ixlelin';
	END IF;
END $$;

CREATE TABLE STAGETM (
	STAGE_CODE varchar(8) PRIMARY KEY, STAGE_NAME01 varchar(40) NOT NULL DEFAULT '',
	ZADD_DATE timestamp, ZADD_USER varchar(20) DEFAULT '', ZCHG_DATE timestamp, ZCHG_USER varchar(20) DEFAULT '',
	ZSECURITY_CODE1 varchar(20) DEFAULT '', ZSECURITY_CODE2 varchar(20) DEFAULT '', ZSECURITY_CODE3 varchar(20) DEFAULT '',
	ZSECURITY_CODE4 varchar(20) DEFAULT '', ZSECURITY_CODE5 varchar(20) DEFAULT '', ZSECURITY_CODE6 varchar(20) DEFAULT '',
	ZSECURITY_RIGHT integer DEFAULT 0);
CREATE TABLE ATVITBM (
	ATVIT_CODE varchar(8) PRIMARY KEY, ATVIT_NAME01 varchar(40) NOT NULL, STAGE_CODE varchar(8) DEFAULT '', ATVIT_RMKS varchar(60) DEFAULT '',
	ZADD_DATE timestamp, ZADD_USER varchar(20) DEFAULT '', ZCHG_DATE timestamp, ZCHG_USER varchar(20) DEFAULT '',
	ZSECURITY_CODE1 varchar(20) DEFAULT '', ZSECURITY_CODE2 varchar(20) DEFAULT '', ZSECURITY_CODE3 varchar(20) DEFAULT '',
	ZSECURITY_CODE4 varchar(20) DEFAULT '', ZSECURITY_CODE5 varchar(20) DEFAULT '', ZSECURITY_CODE6 varchar(20) DEFAULT '',
	ZSECURITY_RIGHT integer DEFAULT 0);

-- what the larger program keeps for every screen
CREATE TABLE ZZLIVE (LIVE_BLOCK varchar(40) PRIMARY KEY, LOGON_ID varchar(20) NOT NULL, LOGON_LANG varchar(10) DEFAULT '');
CREATE TABLE ZZCAPTION (UID_CODE varchar(20), LABEL_ID varchar(40), CAPTION varchar(80), PRIMARY KEY (UID_CODE, LABEL_ID));
CREATE TABLE ZZSETTING (SETTING_CODE varchar(40) PRIMARY KEY, SETTING_VALUE varchar(40));
CREATE TABLE ZZDEFAULT (UID_CODE varchar(20), COLUMN_NAME varchar(40), DEFAULT_VALUE varchar(80), PRIMARY KEY (UID_CODE, COLUMN_NAME));
CREATE TABLE ZZDOCSPERMISSION (UID_CODE varchar(20), LOGON_ID varchar(20), RIGHT_CODE varchar(20), PRIMARY KEY (UID_CODE, LOGON_ID, RIGHT_CODE));
CREATE TABLE ZZDATAPERMISSION (LOGON_ID varchar(20), TABLE_NAME varchar(40),
	SECURITY_CODE1 varchar(20) DEFAULT '', SECURITY_CODE2 varchar(20) DEFAULT '', SECURITY_CODE3 varchar(20) DEFAULT '',
	SECURITY_CODE4 varchar(20) DEFAULT '', SECURITY_CODE5 varchar(20) DEFAULT '', SECURITY_CODE6 varchar(20) DEFAULT '',
	SECURITY_RIGHT integer DEFAULT 0, PRIMARY KEY (LOGON_ID, TABLE_NAME));
CREATE TABLE ZZUSQL (USQL_CODE varchar(20) PRIMARY KEY, SQL_TEXT text NOT NULL);
CREATE TABLE ZZBTNS (BTNS_CODE varchar(40), BTN_CODE varchar(20), BTN_CLASS_CODE varchar(20) DEFAULT '', CAPTION varchar(40),
	EVENT_ARGS varchar(40), EVENT_STATUS varchar(20), VIEW_STATUS varchar(80), VERIFIED_ONLY boolean DEFAULT false, ORDINAL integer,
	PRIMARY KEY (BTNS_CODE, BTN_CODE));
CREATE TABLE ZZCDF (UID_CODE varchar(20), CDF_CODE varchar(20), CDF_TP_CODE varchar(1), CDF_NAME01 varchar(40), LABEL_ID varchar(40) DEFAULT '',
	CDF_LENGTH integer DEFAULT 0, DECIMAL_POINT integer DEFAULT 0, STATUS_CODE varchar(80) DEFAULT '', COLUMN_NULLABLE boolean DEFAULT true,
	ORDINAL integer, PRIMARY KEY (UID_CODE, CDF_CODE));
CREATE TABLE ZZDEPEND (UID_CODE varchar(20), COLUMN_NAME varchar(40), DEPEND_COLUMN varchar(40), PRIMARY KEY (UID_CODE, COLUMN_NAME, DEPEND_COLUMN));
GRANT SELECT, INSERT, UPDATE, DELETE ON ALL TABLES IN SCHEMA public TO ixlelin;

INSERT INTO STAGETM (STAGE_CODE, STAGE_NAME01) VALUES ('S01', 'Planning'), ('S02', 'Execution');
INSERT INTO ZZUSQL VALUES ('QID02175A', 'SELECT ATVITBM.ATVIT_CODE, ATVITBM.ATVIT_NAME01, ATVITBM.STAGE_CODE, ATVITBM.ATVIT_RMKS FROM ATVITBM');
INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'YES'), ('ZZLOOKUP_ANY_COLUMN', 'YES');
INSERT INTO ZZDEFAULT VALUES ('UID02175A', 'STAGE_CODE', 'S01');
-- the sign-in of the larger program writes ZZLIVE: this live block of user ADMIN stands in for it
INSERT INTO ZZLIVE VALUES ('DEMO', 'ADMIN', 'EN');
INSERT INTO ZZDOCSPERMISSION SELECT 'UID02175A', 'ADMIN', r FROM unnest(ARRAY['ACCESS', 'ADDNEW', 'UPDATE', 'DELETE', 'SECURITY_CODE']) r;
INSERT INTO ZZBTNS VALUES
	('BASIC', 'BTN_FIRST', '', 'First', 'RETRIEVE:FIRST', 'VIEW', ',VIEW', false, 1),
	('BASIC', 'BTN_PREV', '', 'Prev', 'RETRIEVE:PREV', 'VIEW', ',VIEW', true, 2),
	('BASIC', 'BTN_NEXT', '', 'Next', 'RETRIEVE:NEXT', 'VIEW', ',VIEW', true, 3),
	('BASIC', 'BTN_LAST', '', 'Last', 'RETRIEVE:LAST', 'VIEW', ',VIEW', false, 4),
	('BASIC', 'BTN_ADD', '', 'Add', 'DEFAULT', 'ADDNEW', ',VIEW', false, 5),
	('BASIC', 'BTN_EDIT', '', 'Edit', 'RETRIEVE:ACTIVETAB', 'UPDATE', ',VIEW', true, 6),
	('BASIC', 'BTN_DELETE', '', 'Delete', 'DELETE', 'VIEW', ',VIEW', true, 7),
	('BASIC', 'BTN_SAVE', '', 'Save', 'SAVE', 'VIEW', 'ADDNEW,UPDATE', false, 8),
	('BASIC', 'BTN_CANCEL', '', 'Cancel', 'RETRIEVE:CANCEL', 'VIEW', 'ADDNEW,UPDATE', false, 9);
INSERT INTO ZZCAPTION VALUES
	('UID02175A', 'lbl_ATVIT_CODE', 'Activity Code'), ('UID02175A', 'lbl_ATVIT_NAME01', 'Activity Name'),
	('UID02175A', 'lbl_STAGE_CODE', 'Stage Code'), ('UID02175A', 'lbl_ATVIT_RMKS', 'Remarks'),
	('UID02175A', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any Column'), ('UID02175A', 'lbl_UXDIR_CODE', 'Folder'),
	('UID02175A', 'lbl_XUID_CODE', 'Screen'), ('UID02175A', 'lbl_USTAGE_CODE', 'Stage'),
	('UID02175A', 'lbl_USECURITY_CODE1', 'Security Code 1'), ('UID02175A', 'lbl_USECURITY_CODE2', 'Security Code 2'),
	('UID02175A', 'lbl_USECURITY_CODE3', 'Security Code 3'), ('UID02175A', 'lbl_USECURITY_CODE4', 'Security Code 4'),
	('UID02175A', 'lbl_USECURITY_CODE5', 'Security Code 5'), ('UID02175A', 'lbl_USECURITY_CODE6', 'Security Code 6'),
	('UID02175A', 'lbl_USECURITY_RIGHT', 'Security Right'), ('UID02175A', 'lbl_UZADD_DATE', 'Added On'),
	('UID02175A', 'lbl_UZADD_USER', 'Added By'), ('UID02175A', 'lbl_UZCHG_DATE', 'Changed On'), ('UID02175A', 'lbl_UZCHG_USER', 'Changed By'),
	('UID02175A', 'DataMiss', 'Data missing'), ('UID02175A', 'DataNotFd', 'Data not found'),
	('UID02175A', 'DataExist', 'Data already exists'), ('UID02175A', 'DataEOF', 'End of data'),
	('UID02175A', 'DataBOF', 'Beginning of data'), ('UID02175A', 'DataBlank', 'No data'),
	('UID02175A', 'NotAccessRight', 'No access right'), ('UID02175A', 'NotAddnewRight', 'No right to add'),
	('UID02175A', 'NotUpdateRight', 'No right to update'), ('UID02175A', 'NotDeleteRight', 'No right to delete');
