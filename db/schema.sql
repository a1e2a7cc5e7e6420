-- Schema and seed data
DROP TABLE IF EXISTS orders, holding, scheme, exchange;
CREATE TABLE exchange (nExchangeCode int PRIMARY KEY, sExchangeName text);
CREATE TABLE scheme (nSchemeCode text PRIMARY KEY, sSchemeName text, sAMCCode text, sAMCName text, nNAV numeric, sSwitchAllowed char(1));
CREATE TABLE holding (sUserId text, sGroupId text, nSchemeCode text REFERENCES scheme, sFolioNo text, nUnits numeric);
-- an order's out leg 'SO', and its in leg 'SI' pointing at it by nBaseTransactionSeqNo
CREATE TABLE orders (nTransactionSeqNo serial PRIMARY KEY, nBaseTransactionSeqNo int REFERENCES orders, sTransactionType char(2), sSubTransactionType text,
    sUserId text, sGroupId text, nExchangeCode int REFERENCES exchange, nSchemeCode text REFERENCES scheme, sAMCCode text, sFolioNo text,
    nUnits numeric, nAmount numeric, sCloseAccount char(1), sSwitchOption char(1), dLastUpdateTime timestamp DEFAULT now());

INSERT INTO exchange VALUES (1, 'BSE'), (2, 'NSE');
INSERT INTO scheme VALUES ('101', 'Growth Equity Fund', 'A1', 'First AMC', 25.5, 'Y'), ('102', 'Short Term Debt Fund', 'A1', 'First AMC', 12.25, 'Y'),
    ('103', 'Liquid Fund', 'A1', 'First AMC', 1000, 'Y'), ('104', 'Closed Ended Fund', 'A1', 'First AMC', 10, 'N'), ('201', 'Index Fund', 'A2', 'Second AMC', 50, 'Y');
-- client C001 of group G01
INSERT INTO holding VALUES ('C001', 'G01', '101', 'F100', 100), ('C001', 'G01', '101', 'F200', 40.5), ('C001', 'G01', '102', 'F100', 10);
-- an open order: 20 units of 101 in folio F200 into 102
INSERT INTO orders VALUES (1, NULL, 'SO', 'Switch', 'C001', 'G01', 1, '101', 'A1', 'F200', 20, 0, 'N', '1'), (2, 1, 'SI', 'Switch', 'C001', 'G01', 1, '102', 'A1', 'F200', 20, 0, 'N', '1');
SELECT setval('orders_ntransactionseqno_seq', 2);
