-- Stand-in for SQL Server: sample data for the stand-in database. Dates stand in the text form in
-- which the provider binds DateTime parameters (yyyy-MM-dd HH:mm:ss), so key comparisons match.

-- Client 1 with two branches, a supplier and two users.
INSERT INTO fili VALUES (1, 1, 10, 'Zentrale'), (1, 2, 20, 'City');
INSERT INTO lief VALUES (1, 1, 4711, 'Schuhwerk');
INSERT INTO benu VALUES (1, 'anna'), (2, 'bernd');

-- Articles with sizes.
INSERT INTO agru VALUES
    (1, 100, 'A-100', 'Wanderstiefel Alpin', 'G1', 1, 5001, 'WG10', '2026-10-01 00:00:00'),
    (1, 101, 'A-101', 'Laufschuh Sprint', 'G1', 1, 5002, 'WG20', '2026-10-02 00:00:00'),
    (1, 102, 'A-102', 'Sandale Sommer', 'G1', 1, 5003, 'WG30', '2026-10-03 00:00:00');
INSERT INTO aaus VALUES
    (1, 100, 1, 'a100.png', 'L-100', 'braun', 'R1-01', '2026-11-02 00:00:00', 'Nubukleder', NULL),
    (1, 101, 1, 'a101.png', 'L-101', 'blau', 'R2-05', '2026-11-20 00:00:00', NULL, 'Mesh'),
    (1, 102, 1, 'a102.png', 'L-102', 'rot', 'R3-02', NULL, NULL, NULL);
INSERT INTO grps VALUES (1, 'G1', 1, '38'), (1, 'G1', 2, '39'), (1, 'G1', 3, '40'), (1, 'G1', 4, '41'), (1, 'G1', 5, '42');

-- Print jobs: 1 labels of anna, 2 delivery notes of anna, 3 labels of bernd (done).
INSERT INTO djob VALUES
    (1, 1, 1, 'STANDARD', 1, '2026-12-10 08:00:00', 1, 'Etikettendrucker', 'ZPL', 'USB1', NULL, 1, 0, 0),
    (1, 2, 1, 'LIEFERSCHEIN', 2, '2026-12-10 08:30:00', 1, 'Buerodrucker', 'PCL', 'LPT1', NULL, 1, 0, 0),
    (1, 3, 2, 'KLEIN', 1, '2026-12-09 07:00:00', 2, 'Etikettendrucker', 'ZPL', 'USB1', '2026-12-09 07:30:00', 2, 3, 17);

-- Label lines of jobs 1 and 3.
INSERT INTO deti VALUES
    (1, 1, 100, 1, 1, 2, 1, 0, '2026-11-01 00:00:00', 2, 89.95, 99.95, 89.95, NULL, '2026-12-10 08:00:00', '2026-12-10 08:00:00', 40.00, 47.60, 0),
    (1, 1, 100, 1, 1, 1, 1, 0, '2026-11-01 00:00:00', 1, 89.95, 99.95, 89.95, NULL, '2026-12-10 08:00:00', '2026-12-10 08:00:00', 40.00, 47.60, 0),
    (1, 1, 101, 1, 2, 3, 1, 0, '2026-11-15 00:00:00', 3, 59.95, 69.95, 59.95, 49.95, '2026-12-10 08:00:00', '2026-12-10 08:00:00', 25.00, 29.75, 1),
    (1, 3, 102, 1, 2, 4, 1, 0, '2026-11-20 00:00:00', 1, 29.95, NULL, 29.95, NULL, '2026-12-09 07:00:00', '2026-12-09 07:00:00', 12.00, 14.28, 1);

-- Delivery notes of job 2 from Zentrale to City, edited by anna and bernd; A-100 size 38 stands on
-- both headers.
INSERT INTO lsbk VALUES
    (1, 1, 2, 0, 1, 2, 1, '2026-12-01 00:00:00'),
    (1, 2, 2, 0, 2, 2, 1, '2026-12-02 00:00:00');
INSERT INTO lsbp VALUES
    (1, 1, 100, 1, 1, 'A-100', 2, 2, 99.95, 89.95),
    (1, 1, 100, 1, 2, 'A-100', 1, 1, 99.95, 89.95),
    (1, 1, 101, 1, 3, 'A-101', 4, 3, 69.95, 59.95),
    (1, 2, 100, 1, 1, 'A-100', 1, 1, 99.95, 89.95);

-- Report assignments of two workstations and their aliases.
INSERT INTO dsvr VALUES
    (1, 1, 'KASSE01', 'Etikett_Standard', 0, 1, '2026-12-01 00:00:00', 1, 'anr, groesse ,,vk_akt'),
    (2, 1, 'KASSE01', 'Lieferschein_A4', 0, 1, '2026-12-01 00:00:00', 2, NULL),
    (3, 1, 'BUERO02', 'Etikett_Standard', 0, 1, '2026-12-01 00:00:00', 1, NULL),
    (4, 1, 'BUERO02', 'Etikett_Klein', 1, 1, '2026-12-01 00:00:00', 1, NULL);
INSERT INTO dsvb VALUES ('KASSE01', 'Kasse vorne', 1), ('BUERO02', 'Buero', 1);

-- Print orders: 1 open, 2 in progress, 3 printed.
INSERT INTO dauf VALUES
    (1, 1, 1, 1, '2026-12-10 09:00:00', 0, 1, '2026-12-10 09:00:00', NULL, 1, 0),
    (2, 1, 2, 2, '2026-12-10 09:05:00', 1, 1, '2026-12-10 09:05:00', NULL, 1, 0),
    (3, 1, 3, 3, '2026-12-09 08:00:00', 5, 2, '2026-12-09 08:10:00', NULL, 2, 0);
INSERT INTO daee VALUES (1, 1, '35,19', 1, '2026-12-10 09:00:00', 3);
INSERT INTO dale VALUES (2, 1, 1, 0, 2, 1, '2026-12-10 09:05:00');
