-- The stored procedures lordeTo calls, as PostgreSQL functions. Parameters follow the slot order
-- of the program's Oracle calls; a procedure with a REF CURSOR returns its rows, and OUT
-- parameters come back as the columns of the returned row.

-- Dates come as Oracle's dd-MON-yy or dd-MON-yyyy text, or as the e-way bill API's dd/MM/yyyy.
CREATE FUNCTION to_oradate(p text) RETURNS date LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN coalesce(p, '') = '' THEN NULL
              WHEN p ~ '^\d{1,2}/\d{1,2}/\d{4}' THEN to_date(substr(p, 1, 10), 'DD/MM/YYYY')
              WHEN p ~ '^\d{1,2}-[A-Za-z]{3}-\d{4}$' THEN to_date(p, 'DD-Mon-YYYY')
              ELSE to_date(p, 'DD-Mon-YY') END
$$;

-- Users
CREATE FUNCTION sp_get_users() RETURNS TABLE (user_id integer, user_name text, status text, email_id text,
  role_id integer, role text, plant_code text, plant_name text) LANGUAGE sql AS $$
  SELECT u.user_id, u.user_name, u.status, u.email_id, u.role_id, r.role, u.plant_code, p.plant_name
  FROM users u LEFT JOIN roles r ON r.role_id = u.role_id LEFT JOIN plants p ON p.plant_id = u.plant_code
  ORDER BY u.user_id
$$;

CREATE FUNCTION sp_get_user_state() RETURNS TABLE (stateid integer, state text) LANGUAGE sql AS $$
  SELECT state_id, state FROM states ORDER BY state
$$;

CREATE FUNCTION sp_get_all_plant() RETURNS TABLE (plant_id text, plant_name text, city text) LANGUAGE sql AS $$
  SELECT p.plant_id, p.plant_name, c.city FROM plants p JOIN cities c ON c.city_id = p.city_id ORDER BY p.plant_name
$$;

CREATE FUNCTION sp_get_user_detail(p_user_id text) RETURNS TABLE (user_id integer, email_id text, state text,
  city text, plant_code text, plant_name text, status text, role_id integer) LANGUAGE sql AS $$
  SELECT u.user_id, u.email_id, s.state, c.city, u.plant_code, p.plant_name, u.status, u.role_id
  FROM users u LEFT JOIN plants p ON p.plant_id = u.plant_code LEFT JOIN cities c ON c.city_id = p.city_id
  LEFT JOIN states s ON s.state_id = c.state_id
  WHERE u.user_id::text = p_user_id
$$;

CREATE FUNCTION sp_get_user_roles() RETURNS TABLE (role_id integer, role text) LANGUAGE sql AS $$
  SELECT role_id, role FROM roles ORDER BY role_id
$$;

-- The create form sends the state's name, the edit form its id.
CREATE FUNCTION sp_get_citybystate(p_state text) RETURNS TABLE (city text) LANGUAGE sql AS $$
  SELECT c.city FROM cities c JOIN states s ON s.state_id = c.state_id
  WHERE s.state = p_state OR s.state_id::text = p_state ORDER BY c.city
$$;

CREATE FUNCTION sp_get_plant(p_city text) RETURNS TABLE (plant_id text, plant_name text) LANGUAGE sql AS $$
  SELECT p.plant_id, p.plant_name FROM plants p JOIN cities c ON c.city_id = p.city_id
  WHERE c.city = p_city ORDER BY p.plant_name
$$;

CREATE FUNCTION sp_create_user(p_email text, p_status text, p_role text, p_plant text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO users (email_id, user_name, status, role_id, plant_code)
  VALUES (p_email, split_part(p_email, '@', 1), p_status, p_role::integer, p_plant)
$$;

CREATE FUNCTION sp_update_user(p_email text, p_status text, p_role text, p_plant text, p_user_id integer,
  OUT p_count integer) LANGUAGE sql AS $$
  WITH changed AS (
    UPDATE users SET email_id = p_email, status = p_status, role_id = p_role::integer, plant_code = p_plant
    WHERE user_id = p_user_id RETURNING 1)
  SELECT count(*)::integer FROM changed
$$;

CREATE FUNCTION sp_exist_user(p_email text) RETURNS SETOF users LANGUAGE sql AS $$
  SELECT * FROM users WHERE email_id = p_email
$$;

CREATE FUNCTION sp_delete_user(p_email text) RETURNS void LANGUAGE sql AS $$
  DELETE FROM users WHERE email_id = p_email
$$;

CREATE FUNCTION sp_update_logindetails(p_email text, p_token text, p_company text) RETURNS void LANGUAGE sql AS $$
  UPDATE users SET token = p_token, company_id = p_company, last_login = now() WHERE email_id = p_email
$$;

-- Lists for the screens (the integer argument is a placeholder the program always sends)
CREATE FUNCTION sp_getactiveinvoicetype(p_unused integer) RETURNS TABLE (invoice_type_id integer,
  invoice_type text, status integer) LANGUAGE sql AS $$
  SELECT invoice_type_id, invoice_type, status FROM invoice_types WHERE status = 1 ORDER BY invoice_type_id
$$;

CREATE FUNCTION sp_select_vehicle_type(p_unused integer) RETURNS TABLE (vehicle_type_id numeric, vehicletype text)
  LANGUAGE sql AS $$
  SELECT vehicle_type_id, vehicletype FROM vehicle_types ORDER BY vehicle_type_id
$$;

CREATE FUNCTION sp_select_transport_mode(p_unused integer) RETURNS TABLE (trans_id text, trans_dec text)
  LANGUAGE sql AS $$
  SELECT trans_id, trans_dec FROM transport_modes ORDER BY trans_id
$$;

-- Extraction: copies the ERP documents of the range and types into the e-way bill tables. A
-- document copied before and not yet generated is copied again over its old copy (an update).
CREATE FUNCTION pick_ewaybill(p_from timestamp, p_to timestamp, p_types integer[],
  OUT p_insert_invoice_count integer, OUT p_insert_item_tax_count integer,
  OUT p_update_invoice_count integer, OUT p_update_item_tax_count integer) LANGUAGE plpgsql AS $$
DECLARE
  picked text[];
  renewed text[];
BEGIN
  SELECT coalesce(array_agg(d.docno), '{}') INTO picked FROM erp_document d
  WHERE d.docdate BETWEEN p_from::date AND p_to::date AND d.invoice_type_id = ANY (p_types)
    AND NOT EXISTS (SELECT 1 FROM ewaybill e WHERE e.docno = d.docno AND e.status = 1);
  SELECT coalesce(array_agg(e.docno), '{}') INTO renewed FROM ewaybill e WHERE e.docno = ANY (picked);
  DELETE FROM ewaybill_item WHERE docno = ANY (renewed);
  DELETE FROM ewaybill WHERE docno = ANY (renewed);
  INSERT INTO ewaybill SELECT d.* FROM erp_document d WHERE d.docno = ANY (picked);
  INSERT INTO ewaybill_item SELECT i.* FROM erp_document_item i WHERE i.docno = ANY (picked);
  p_insert_invoice_count := cardinality(picked) - cardinality(renewed);
  p_update_invoice_count := cardinality(renewed);
  SELECT count(*) FILTER (WHERE NOT i.docno = ANY (renewed)), count(*) FILTER (WHERE i.docno = ANY (renewed))
    INTO p_insert_item_tax_count, p_update_item_tax_count FROM ewaybill_item i WHERE i.docno = ANY (picked);
END
$$;

CREATE FUNCTION irisproc_pick_invoice_ewaybill(p_from_date timestamp, p_to_date timestamp,
  OUT p_insert_invoice_count integer, OUT p_insert_item_tax_count integer,
  OUT p_update_invoice_count integer, OUT p_update_item_tax_count integer) LANGUAGE sql AS $$
  SELECT * FROM pick_ewaybill(p_from_date, p_to_date, ARRAY[1])
$$;

CREATE FUNCTION irisproc_pick_chlbill_ewaybill(p_from_date timestamp, p_to_date timestamp,
  OUT p_insert_invoice_count integer, OUT p_insert_item_tax_count integer,
  OUT p_update_invoice_count integer, OUT p_update_item_tax_count integer) LANGUAGE sql AS $$
  SELECT * FROM pick_ewaybill(p_from_date, p_to_date, ARRAY[2, 3])
$$;

-- Bills: pending (0) and failed (2) ones wait for generation, generated (1) ones for refresh.
CREATE FUNCTION sp_select_ewaybill_archallan(p_from timestamp, p_to timestamp, p_invoice_type text)
  RETURNS SETOF ewaybill LANGUAGE sql AS $$
  SELECT * FROM ewaybill WHERE docdate BETWEEN p_from::date AND p_to::date
    AND invoice_type_id::text = p_invoice_type AND status <> 1 ORDER BY docdate, docno
$$;

CREATE FUNCTION sp_select_ewaybill_withdates(p_from timestamp, p_to timestamp, p_plant text)
  RETURNS SETOF ewaybill LANGUAGE sql AS $$
  SELECT * FROM ewaybill WHERE docdate BETWEEN p_from::date AND p_to::date AND plant_code = p_plant
  ORDER BY docdate, docno
$$;

CREATE FUNCTION sp_selected_docno_info(p_docnos text) RETURNS SETOF ewaybill LANGUAGE sql AS $$
  SELECT * FROM ewaybill WHERE docno = ANY (regexp_split_to_array(trim(p_docnos), '\s*,\s*')) AND status <> 1
  ORDER BY docdate, docno
$$;

CREATE FUNCTION sp_select_ewaybill(p_unused integer) RETURNS SETOF ewaybill LANGUAGE sql AS $$
  SELECT * FROM ewaybill WHERE status <> 1 ORDER BY docdate, docno
$$;

CREATE FUNCTION sp_select_ewaybill_for_refresh(p_unused integer) RETURNS SETOF ewaybill LANGUAGE sql AS $$
  SELECT * FROM ewaybill WHERE status = 1 ORDER BY docdate, docno
$$;

CREATE FUNCTION sp_select_doc_details(p_docno text) RETURNS SETOF ewaybill LANGUAGE sql AS $$
  SELECT * FROM ewaybill WHERE docno = p_docno
$$;

CREATE FUNCTION sp_select_product(p_docno text) RETURNS SETOF ewaybill_item LANGUAGE sql AS $$
  SELECT * FROM ewaybill_item WHERE docno = p_docno
$$;

-- Data correction: the plant's documents not generated yet, and their transport data.
CREATE FUNCTION sp_select_datacorrection(p_unused integer, p_plant text) RETURNS SETOF ewaybill LANGUAGE sql AS $$
  SELECT * FROM ewaybill WHERE status <> 1 AND plant_code = p_plant ORDER BY docdate, docno
$$;

CREATE FUNCTION sp_select_vehicle_details(p_docno text) RETURNS TABLE (transportername text,
  vehicle_type_id numeric, vehicleno text, transporterid text, transmode text, transdocdate date, transdocno text)
  LANGUAGE sql AS $$
  SELECT e.transportername, v.vehicle_type_id, e.vehicleno, e.transporterid, e.transmode, e.transdocdate, e.transdocno
  FROM ewaybill e LEFT JOIN vehicle_types v ON v.vehicletype = e.vehicletype WHERE e.docno = p_docno
$$;

CREATE FUNCTION sp_update_transport_mode(p_transporter_name text, p_vehicle_type text, p_vehicle_no text,
  p_transporter_id text, p_transdoc_date timestamp, p_trans_mode text, p_transdoc_no text, p_docno text)
  RETURNS void LANGUAGE sql AS $$
  UPDATE ewaybill SET transportername = p_transporter_name, vehicletype = p_vehicle_type, vehicleno = p_vehicle_no,
    transporterid = p_transporter_id, transdocdate = p_transdoc_date::date, transmode = p_trans_mode,
    transdocno = p_transdoc_no, updated_on = now()
  WHERE docno = p_docno
$$;

-- Replies of the e-way bill API
CREATE FUNCTION sp_update_api_rspn_new(p_docno text, p_api_response text, p_trnsptr_name text, p_trnsptr_id text,
  p_mode text, p_vehicle_type text, p_vehicle_no text, p_distance text, p_trnsptr_doc_date text,
  p_trnsptr_doc_no text, p_response_status text, p_reject_status text, p_valid_date text, p_actual_distance text,
  p_error_msg text, p_ewaybill_no text, p_ewaybill_date timestamp) RETURNS void LANGUAGE sql AS $$
  UPDATE ewaybill SET status = 1, api_response = p_api_response,
    transportername = coalesce(p_trnsptr_name, transportername), transporterid = coalesce(p_trnsptr_id, transporterid),
    transmode = coalesce(p_mode, transmode), vehicletype = coalesce(p_vehicle_type, vehicletype),
    vehicleno = coalesce(p_vehicle_no, vehicleno),
    transdistance = coalesce(nullif(p_distance, '')::numeric::integer, transdistance),
    transdocdate = coalesce(to_oradate(p_trnsptr_doc_date), transdocdate),
    transdocno = coalesce(p_trnsptr_doc_no, transdocno), response_status = p_response_status,
    reject_status = p_reject_status, valid_upto = to_oradate(p_valid_date), actual_dist = p_actual_distance,
    rspn_msg = p_error_msg, response_msg = NULL, nic_eway_bill_no = p_ewaybill_no,
    ewaybill_date = p_ewaybill_date::date, updated_on = now()
  WHERE docno = p_docno
$$;

CREATE FUNCTION sp_insert_api_rspn_status(p_ewbno text, p_vehicle_no text, p_vehicle_type text, p_transdocno text,
  p_place text, p_state text, p_transdocdate text, p_updated_on text, p_transmode text, p_docno text)
  RETURNS void LANGUAGE sql AS $$
  INSERT INTO ewaybill_vehicle (docno, ewbno, vehicleno, vehicletype, transdocno, fromplace, fromstate,
    transdocdate, vehdetupdatedon, transmode)
  VALUES (p_docno, p_ewbno, p_vehicle_no, p_vehicle_type, p_transdocno, p_place, p_state, p_transdocdate,
    p_updated_on, p_transmode)
$$;

CREATE FUNCTION sp_update_failure_status(p_status text, p_response text, p_docno text, p_msg text)
  RETURNS void LANGUAGE sql AS $$
  UPDATE ewaybill SET status = p_status::integer, response_msg = p_response, api_response = p_response,
    rspn_msg = p_msg, updated_on = now()
  WHERE docno = p_docno
$$;

CREATE FUNCTION sp_refresh_api_rspn_update(p_docno text, p_api_response text, p_trnsptr_name text,
  p_trnsptr_id text, p_mode text, p_vehicle_type text, p_vehicle_no text, p_distance integer,
  p_trnsptr_doc_date text, p_trnsptr_doc_no text, p_actual_dist text, p_novalid_days text,
  p_extended_times text, p_qr_code text) RETURNS void LANGUAGE sql AS $$
  UPDATE ewaybill SET api_response = p_api_response, transportername = p_trnsptr_name, transporterid = p_trnsptr_id,
    transmode = p_mode, vehicletype = p_vehicle_type, vehicleno = p_vehicle_no,
    transdistance = coalesce(p_distance, transdistance), transdocdate = to_oradate(p_trnsptr_doc_date),
    transdocno = p_trnsptr_doc_no, actual_dist = p_actual_dist, novalid_days = p_novalid_days,
    extended_times = p_extended_times, qr_code = p_qr_code, updated_on = now()
  WHERE docno = p_docno
$$;

CREATE FUNCTION sp_updt_api_rspnvhclstatus(p_ewbno text, p_vehicle_no text, p_vehicle_type text, p_transdocno text,
  p_place text, p_state text, p_transdocdate text, p_updated_on text, p_transmode text, p_docno text)
  RETURNS void LANGUAGE sql AS $$
  DELETE FROM ewaybill_vehicle WHERE docno = p_docno AND ewbno IS NOT DISTINCT FROM p_ewbno
    AND vehicleno IS NOT DISTINCT FROM p_vehicle_no AND vehdetupdatedon IS NOT DISTINCT FROM p_updated_on;
  INSERT INTO ewaybill_vehicle (docno, ewbno, vehicleno, vehicletype, transdocno, fromplace, fromstate,
    transdocdate, vehdetupdatedon, transmode)
  VALUES (p_docno, p_ewbno, p_vehicle_no, p_vehicle_type, p_transdocno, p_place, p_state, p_transdocdate,
    p_updated_on, p_transmode)
$$;

-- Errors: the failed (2) documents and the replies that tell why
CREATE FUNCTION sp_select_errors(p_unused integer, p_plant text) RETURNS SETOF ewaybill LANGUAGE sql AS $$
  SELECT * FROM ewaybill WHERE status = 2 AND plant_code = p_plant ORDER BY docdate, docno
$$;

CREATE FUNCTION sp_view_errors(p_from timestamp, p_to timestamp, p_plant text) RETURNS SETOF ewaybill LANGUAGE sql AS $$
  SELECT * FROM ewaybill WHERE status = 2 AND plant_code = p_plant AND docdate BETWEEN p_from::date AND p_to::date
  ORDER BY docdate, docno
$$;

CREATE FUNCTION sp_select_doc_errors(p_docno text) RETURNS TABLE (docno text, response_msg text) LANGUAGE sql AS $$
  SELECT e.docno, e.response_msg FROM ewaybill e WHERE e.docno = p_docno AND e.status = 2
$$;

CREATE FUNCTION sp_select_docs_errors(p_docnos text) RETURNS TABLE (docno text, response_msg text) LANGUAGE sql AS $$
  SELECT e.docno, e.response_msg FROM ewaybill e
  WHERE e.docno = ANY (regexp_split_to_array(trim(p_docnos), '\s*,\s*')) AND e.status = 2 ORDER BY e.docno
$$;
