-- lordeTo database on PostgreSQL (standing in for the Oracle schema the program was written for).
-- Names are unquoted, so they fold to lower case; the program reads columns case-insensitively.

CREATE TABLE roles (role_id integer PRIMARY KEY, role text NOT NULL);
CREATE TABLE states (state_id integer PRIMARY KEY, state text NOT NULL UNIQUE);
CREATE TABLE cities (city_id integer PRIMARY KEY, city text NOT NULL, state_id integer NOT NULL REFERENCES states);
CREATE TABLE plants (plant_id text PRIMARY KEY, plant_name text NOT NULL, city_id integer NOT NULL REFERENCES cities);

CREATE TABLE users (
  user_id serial PRIMARY KEY,
  user_name text,
  email_id text NOT NULL UNIQUE,
  status text NOT NULL DEFAULT '1',
  role_id integer REFERENCES roles,
  plant_code text REFERENCES plants,
  token text,
  company_id text,
  last_login timestamp
);

CREATE TABLE invoice_types (invoice_type_id integer PRIMARY KEY, invoice_type text NOT NULL, status integer NOT NULL DEFAULT 1);
CREATE TABLE vehicle_types (vehicle_type_id numeric PRIMARY KEY, vehicletype text NOT NULL UNIQUE);
CREATE TABLE transport_modes (trans_id text PRIMARY KEY, trans_dec text NOT NULL);

-- The ERP's documents: invoices (invoice type 1) and challans (types 2 and 3), with their lines.
CREATE TABLE erp_document (
  docno text PRIMARY KEY,
  invoice_type_id integer NOT NULL REFERENCES invoice_types,
  plant_code text,
  supplytype text, subsupplytype text, subsupplydesc text, doctype text, invtype text,
  docdate date NOT NULL,
  fromgstin text, fromtrdname text, fromaddr1 text, fromaddr2 text, fromplace text,
  fromstatecode text, frompincode text, actfromstatecode text,
  togstin text, totrdname text, toaddr1 text, toaddr2 text, toplace text,
  topincode text, tostatecode text, acttostatecode text,
  totalvalue numeric, cgstvalue numeric, sgstvalue numeric, igstvalue numeric, cessvalue numeric,
  transmode text, transdistance integer, transdocno text, transdocdate date,
  transportername text, transporterid text, vehicletype text, vehicleno text,
  totinvvalue numeric, refrencinum text, refrenceidt date, usergstin text,
  transaction_type text, dispatchfromgstin text, dispatchfromtradename text,
  shiptogstin text, shiptotradename text, cessnonadvolvalue numeric, othervalue numeric
);

CREATE TABLE erp_document_item (
  docno text NOT NULL REFERENCES erp_document,
  productname text, productdesc text, hsncode text, quantity numeric, qtyunit text,
  taxableamount numeric, sgstrate numeric, cgstrate numeric, igstrate numeric, cessrate numeric,
  txp text, cessnonadvol numeric
);

-- The e-way bill tables: a copy of the ERP document and what the e-way bill API answered.
-- status: 0 pending, 1 generated, 2 failed.
CREATE TABLE ewaybill (
  LIKE erp_document INCLUDING DEFAULTS,
  PRIMARY KEY (docno),
  status integer NOT NULL DEFAULT 0,
  nic_eway_bill_no text,
  ewaybill_date date,
  valid_upto date,
  response_status text,
  reject_status text,
  actual_dist text,
  novalid_days text,
  extended_times text,
  qr_code text,
  api_response text,
  response_msg text,
  rspn_msg text,
  updated_on timestamp
);

CREATE TABLE ewaybill_item (LIKE erp_document_item);

CREATE TABLE ewaybill_vehicle (
  docno text NOT NULL,
  ewbno text, vehicleno text, vehicletype text, transdocno text, fromplace text, fromstate text,
  transdocdate text, vehdetupdatedon text, transmode text
);

-- What Oracle's data dictionary answers for ClsSqlQueries: the tables and columns of this schema.
CREATE VIEW tabs AS
  SELECT upper(table_name::text) AS table_name FROM information_schema.tables
  WHERE table_schema = current_schema() AND table_type = 'BASE TABLE';
CREATE VIEW all_tab_columns AS
  SELECT upper(table_name::text) AS table_name, upper(column_name::text) AS column_name
  FROM information_schema.columns WHERE table_schema = current_schema();
