-- The test database: a small sales schema with a view, a composite primary key, a unique index,
-- single- and two-column foreign keys (the two-column one nullable), and character, numeric,
-- date and binary columns.
DROP SCHEMA IF EXISTS sales CASCADE;
SET client_min_messages = warning;
CREATE SCHEMA sales;

CREATE TABLE sales.customer (
  id integer PRIMARY KEY,
  name varchar(50) NOT NULL,
  email varchar(80),
  created date DEFAULT CURRENT_DATE
);
CREATE UNIQUE INDEX customer_email_ux ON sales.customer (email);

CREATE TABLE sales.product (
  code char(5) NOT NULL,
  variant smallint NOT NULL,
  title varchar(60) NOT NULL,
  price numeric(8,2) NOT NULL,
  picture bytea,
  PRIMARY KEY (code, variant)
);

CREATE TABLE sales.orders (
  id integer PRIMARY KEY,
  customer_id integer NOT NULL REFERENCES sales.customer (id),
  ordered date NOT NULL,
  note text
);

CREATE TABLE sales.order_line (
  order_id integer NOT NULL REFERENCES sales.orders (id),
  line_no smallint NOT NULL,
  product_code char(5),
  product_variant smallint,
  quantity integer NOT NULL DEFAULT 1,
  PRIMARY KEY (order_id, line_no),
  FOREIGN KEY (product_code, product_variant) REFERENCES sales.product (code, variant)
);

CREATE TABLE sales.invoice (
  id integer PRIMARY KEY,
  order_id integer NOT NULL UNIQUE REFERENCES sales.orders (id),
  amount numeric(10,2) NOT NULL,
  issued date NOT NULL
);

CREATE VIEW sales.order_summary AS
  SELECT o.id, c.name, count(l.line_no) AS lines
  FROM sales.orders o JOIN sales.customer c ON c.id = o.customer_id
  LEFT JOIN sales.order_line l ON l.order_id = o.id
  GROUP BY o.id, c.name;

INSERT INTO sales.customer (id, name, email, created) VALUES
  (1, 'Ann Smith', 'ann@example.com', '2024-01-15'),
  (2, 'Bob O''Brien', 'bob@example.com', '2024-02-20'),
  (3, 'Carla Diaz', NULL, '2024-03-05');
INSERT INTO sales.product (code, variant, title, price, picture) VALUES
  ('P-001', 1, 'Red pen', 1.50, '\x89504e470d0a1a0a'),
  ('P-001', 2, 'Blue pen', 1.55, NULL),
  ('P-002', 1, 'Notebook', 4.25, '\x00ff00ff');
INSERT INTO sales.orders (id, customer_id, ordered, note) VALUES
  (10, 1, '2024-04-01', 'first order'),
  (11, 2, '2024-04-02', 'O''Brien''s order'),
  (12, 1, '2024-04-03', NULL);
INSERT INTO sales.order_line (order_id, line_no, product_code, product_variant, quantity) VALUES
  (10, 1, 'P-001', 1, 3),
  (10, 2, 'P-002', 1, 1),
  (11, 1, 'P-001', 2, 10),
  (12, 1, NULL, NULL, 1);
INSERT INTO sales.invoice (id, order_id, amount, issued) VALUES
  (100, 10, 8.75, '2024-04-05');
