-- Reference data a fresh install needs. The first user's e-mail is a sign-in of the e-way bill
-- API (the stand-in in stubs/EwayBillApi knows it), so a new install can sign in.
INSERT INTO roles VALUES (1, 'Admin'), (2, 'User');
INSERT INTO states VALUES (29, 'Karnataka'), (27, 'Maharashtra'), (33, 'Tamil Nadu');
INSERT INTO cities VALUES (1, 'Bengaluru', 29), (2, 'Mysuru', 29), (3, 'Mumbai', 27), (4, 'Pune', 27), (5, 'Chennai', 33);
INSERT INTO plants VALUES ('P001', 'Bengaluru Plant 1', 1), ('P002', 'Bengaluru Plant 2', 1), ('P003', 'Mysuru Plant', 2),
  ('P004', 'Mumbai Plant', 3), ('P005', 'Pune Plant', 4), ('P006', 'Chennai Plant', 5);
INSERT INTO invoice_types VALUES (1, 'Invoice', 1), (2, 'Delivery Challan', 1), (3, 'Job Work Challan', 1);
INSERT INTO vehicle_types VALUES (1, 'R'), (2, 'O');
INSERT INTO transport_modes VALUES ('1', 'Road'), ('2', 'Rail'), ('3', 'Air'), ('4', 'Ship');
INSERT INTO users (user_name, email_id, status, role_id, plant_code) VALUES ('admin', 'admin@lordeto.local', '1', 1, 'P001');
