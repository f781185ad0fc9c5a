-- Stand-in for SQL Server: the schema of the stand-in database, every table and column that the
-- library's statements name, typed as the mappers read them.

CREATE TABLE dauf (
    dauf_key_dauf INT NOT NULL,
    dauf_mandant TINYINT NOT NULL,
    dauf_key_dsvr INT,
    dauf_jobnr INT,
    dauf_anlagedatum DATETIME,
    dauf_status TINYINT,
    dauf_editor SMALLINT,
    dauf_editdat DATETIME,
    dauf_fehler VARCHAR(255),
    dauf_anlageEditor SMALLINT,
    dauf_direktdruck BIT,
    PRIMARY KEY (dauf_mandant, dauf_key_dauf));

CREATE TABLE daee (
    daee_key_dauf INT NOT NULL,
    daee_mandant TINYINT NOT NULL,
    daee_sortierung VARCHAR(50),
    daee_editor INT,
    daee_editdat DATETIME,
    daee_start_etikett TINYINT,
    PRIMARY KEY (daee_mandant, daee_key_dauf));

CREATE TABLE dale (
    dale_key_dauf INT NOT NULL,
    dale_mandant TINYINT NOT NULL,
    dale_kopie BIT,
    dale_seitenumbruch BIT,
    dale_sortierung TINYINT,
    dale_editor INT,
    dale_editdat DATETIME,
    PRIMARY KEY (dale_mandant, dale_key_dauf));

CREATE TABLE deti (
    deti_mandant TINYINT NOT NULL,
    deti_jobnr INT NOT NULL,
    deti_key_agru INT NOT NULL,
    deti_key_aaus TINYINT NOT NULL,
    deti_key_fili INT NOT NULL,
    deti_pos_ref TINYINT NOT NULL,
    deti_Buchart TINYINT NOT NULL,
    deti_Aktion INT NOT NULL,
    deti_vk_ab DATETIME NOT NULL,
    deti_menge DECIMAL(18, 2),
    deti_vk_akt DECIMAL(18, 2),
    deti_mond DECIMAL(18, 2),
    deti_soll DECIMAL(18, 2),
    deti_redu DECIMAL(18, 2),
    deti_Anlagedatum DATETIME,
    deti_editdat DATETIME,
    deti_ek_netto DECIMAL(18, 2),
    deti_ek_brutto DECIMAL(18, 2),
    deti_status TINYINT,
    PRIMARY KEY (deti_mandant, deti_jobnr, deti_key_agru, deti_key_aaus, deti_key_fili, deti_pos_ref, deti_Buchart, deti_Aktion, deti_vk_ab));

-- djob_jobnr is numbered by the database when an insert leaves it out.
CREATE TABLE djob (
    djob_mandant TINYINT NOT NULL,
    djob_jobnr INTEGER PRIMARY KEY,
    djob_userid SMALLINT,
    djob_ettyp VARCHAR(50),
    djob_druck_typ TINYINT,
    djob_datum DATETIME DEFAULT CURRENT_TIMESTAMP,
    djob_status TINYINT,
    djob_printername VARCHAR(255),
    djob_printerdriver VARCHAR(255),
    djob_printerport VARCHAR(255),
    djob_drdatum DATETIME,
    djob_key_fili INT,
    djob_Kasse TINYINT,
    djob_kasse_JobNr INT);

CREATE TABLE dsvr (
    dsvr_key_dsvr INT NOT NULL,
    dsvr_mandant TINYINT NOT NULL,
    dsvr_rechnername VARCHAR(50),
    dsvr_reportname VARCHAR(100),
    dsvr_direktdruck BIT,
    dsvr_editor SMALLINT,
    dsvr_editdat DATETIME,
    dsvr_typ TINYINT,
    dsvr_feldliste VARCHAR(1000),
    PRIMARY KEY (dsvr_mandant, dsvr_key_dsvr));

CREATE TABLE dsvb (
    dsvb_rechnername VARCHAR(50) NOT NULL,
    dsvb_alias VARCHAR(50),
    dsvb_mandant TINYINT NOT NULL,
    PRIMARY KEY (dsvb_mandant, dsvb_rechnername));

-- Merchandise tables, with the columns that the statements, the label procedure and the
-- delivery-note statement need.
CREATE TABLE agru (
    agru_mandant TINYINT NOT NULL,
    agru_key_agru INT NOT NULL,
    agru_anr VARCHAR(30),
    agru_libez VARCHAR(100),
    agru_gg VARCHAR(10),
    agru_key_lief INT,
    agru_matchcode INT,
    agru_warengrp VARCHAR(10),
    agru_editdat DATETIME,
    PRIMARY KEY (agru_mandant, agru_key_agru));

CREATE TABLE aaus (
    aaus_mandant TINYINT NOT NULL,
    aaus_key_agru INT NOT NULL,
    aaus_key_aaus TINYINT NOT NULL,
    aaus_bild_name VARCHAR(100),
    aaus_lianr VARCHAR(30),
    aaus_farbe VARCHAR(10),
    aaus_lagerplatz VARCHAR(20),
    aaus_war_eing_dat DATETIME,
    aaus_eigenschaft1 VARCHAR(50),
    aaus_eigenschaft2 VARCHAR(50),
    PRIMARY KEY (aaus_mandant, aaus_key_agru, aaus_key_aaus));

CREATE TABLE grps (
    grps_mandant TINYINT NOT NULL,
    grps_gg VARCHAR(10) NOT NULL,
    grps_pos_ref TINYINT NOT NULL,
    grps_druck VARCHAR(10),
    PRIMARY KEY (grps_mandant, grps_gg, grps_pos_ref));

CREATE TABLE fili (
    fili_mandant TINYINT NOT NULL,
    fili_key_fili INT NOT NULL,
    fili_fili DECIMAL(6, 0),
    fili_kurz VARCHAR(20),
    PRIMARY KEY (fili_mandant, fili_key_fili));

CREATE TABLE lief (
    lief_mandant TINYINT NOT NULL,
    lief_key_lief INT NOT NULL,
    lief_lief DECIMAL(10, 0),
    lief_kurz VARCHAR(30),
    PRIMARY KEY (lief_mandant, lief_key_lief));

CREATE TABLE benu (
    benu_userid SMALLINT PRIMARY KEY,
    benu_login VARCHAR(30));

-- Delivery-note header (lsbk) and positions (lsbp), bound to a print job by lsbk_djobnr.
CREATE TABLE lsbk (
    lsbk_mandant TINYINT NOT NULL,
    lsbk_key_lsbk INT NOT NULL,
    lsbk_djobnr INT,
    lsbk_status TINYINT,
    lsbk_editor SMALLINT,
    lsbk_an_key_fili INT,
    lsbk_von_key_fili INT,
    lsbk_budat DATETIME,
    PRIMARY KEY (lsbk_mandant, lsbk_key_lsbk));

CREATE TABLE lsbp (
    lsbp_mandant TINYINT NOT NULL,
    lsbp_key_lsbk INT NOT NULL,
    lsbp_key_agru INT NOT NULL,
    lsbp_key_aaus TINYINT NOT NULL,
    lsbp_pos_ref TINYINT NOT NULL,
    lsbp_ls_artikel VARCHAR(30),
    lsbp_menge INT,
    lsbp_menge_offen INT,
    lsbp_vk_soll_charge_brutto DECIMAL(18, 2),
    lsbp_vk_akt_brutto DECIMAL(18, 2));

-- The table type EtikettenTabelleTyp: the shape of the label procedure's result. SQLite has no
-- table types, so it is an empty table whose columns a DECLARE copies into a temporary table.
CREATE TABLE EtikettenTabelleTyp (
    anr VARCHAR(30), fili DECIMAL(6, 0), fili_kurz VARCHAR(20), matchcode INT, KeyAgru INT, ausfuehrung TINYINT,
    groesse VARCHAR(10), groesse_us VARCHAR(10), groesse_uk VARCHAR(10), groesse_eu VARCHAR(10), pos_ref TINYINT,
    vk_akt DECIMAL(18, 2), vk_akt_fili DECIMAL(18, 2), vk_akt_fili2 DECIMAL(18, 2),
    vk_mond DECIMAL(18, 2), vk_mond_fili DECIMAL(18, 2), vk_mond_fili2 DECIMAL(18, 2),
    barDaten VARCHAR(50), code25int VARCHAR(50), fremdEan VARCHAR(50), Mand_kurz VARCHAR(20),
    vk_soll DECIMAL(18, 2), vk_soll_fili DECIMAL(18, 2), vk_soll_fili2 DECIMAL(18, 2),
    vk_redu DECIMAL(18, 2), vk_redu_fili DECIMAL(18, 2), vk_redu_fili2 DECIMAL(18, 2),
    hauswaer VARCHAR(5), filiwaer VARCHAR(5), filiwaer2 VARCHAR(5), waer2 VARCHAR(5), vk_akt_EUR DECIMAL(18, 2),
    KontrNr INT, Bestellnummer VARCHAR(30), Warengruppe VARCHAR(10), WarengruppenBez VARCHAR(50),
    Saison TINYINT, Saisonbez VARCHAR(50), Bild VARCHAR(100), editdat DATETIME, lief_lief DECIMAL(10, 0),
    lief_kurzbez VARCHAR(30), Farbe VARCHAR(10), Farbbez VARCHAR(50), Handelsmarke VARCHAR(10), HandelsmarkeBez VARCHAR(50),
    Groessengang VARCHAR(10), Zugabetext VARCHAR(100), EkNetto DECIMAL(18, 2), EBrutto DECIMAL(18, 2),
    Lagerplatz VARCHAR(20), LagerNum INT, Matr VARCHAR(10), Matrbez VARCHAR(50), Absatz VARCHAR(10), Absatzbez VARCHAR(50),
    Sohle VARCHAR(10), Sohlebez VARCHAR(50), Form VARCHAR(10), Formbez VARCHAR(50), Futter VARCHAR(10), Futterbez VARCHAR(50),
    Weite VARCHAR(10), Weitebez VARCHAR(50), Farbe_Id VARCHAR(10), Farbe_Eas VARCHAR(10), Farbe_Bez VARCHAR(50),
    Model VARCHAR(100), LetzterWE DATETIME, KeyKund INT,
    data_mandant TINYINT, data_key_agru INT, data_key_aaus TINYINT, data_pos_ref TINYINT,
    KundenEtikett VARCHAR(50), vedes_lieferantenanr VARCHAR(30));
