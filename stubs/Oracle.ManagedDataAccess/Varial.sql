-- Stand-in for Varial's accounting database (its Oracle tables) in PostgreSQL, for stubs/Oracle.ManagedDataAccess:
-- only the tables and columns that Telrovik.Finance's VarialClient reads, in their plainest form. The schemas are the
-- FiBu.config's VarialNamespace (VARIAL) and BankNamespace (BANK); flags are 'T'/'F'.
CREATE SCHEMA VARIAL;
CREATE SCHEMA BANK;

CREATE TABLE VARIAL.COMPANY_T (OBJECTID bigint PRIMARY KEY, CODE varchar(20) NOT NULL);
CREATE TABLE VARIAL.PERSONALACCOUNT_T (OBJECTID bigint PRIMARY KEY, OIDCOMPANY bigint NOT NULL,
    OIDPARENTACCOUNT bigint, CODE varchar(20) NOT NULL, ISCUSTOMER char(1) NOT NULL, PAYMENTTYPE numeric(2));
CREATE TABLE VARIAL.PERSACCBANKADR_T (OIDPERSONALACC bigint NOT NULL, OTHERREFERENCE varchar(34), SWIFT varchar(11),
    ISDEFAULT char(1) NOT NULL, VALIDFROM timestamp, VALIDUNTIL timestamp);
CREATE TABLE VARIAL.NOMLEDGERITEM_T (OBJECTID bigint PRIMARY KEY, CODE varchar(20) NOT NULL);
CREATE TABLE VARIAL.NLITEMCOMPANYSET_T (OIDNOMLEDGERITEM bigint NOT NULL, OIDCOMPANY bigint NOT NULL, HASCOSTING char(1) NOT NULL);

CREATE TABLE BANK.CC_VENDORS (COMPANY_NUM varchar(20) NOT NULL, VENDOR_NUM varchar(20) NOT NULL, VENDOR_NAME varchar(100),
    VENDOR_STR varchar(100), VENDOR_ZIP_CODE varchar(20), VENDOR_CITY varchar(100), VENDOR_COUNTRY varchar(50));
