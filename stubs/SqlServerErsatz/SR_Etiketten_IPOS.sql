-- Stand-in for SQL Server: the body of the label procedure dbo.SR_Etiketten_IPOS (@Mandant, @JobNr,
-- @Sprache, @Sortierung, @Filiale). One row per deti line of the job in the column order of the
-- table type EtikettenTabelleTyp, taken from the stand-in's tables where they hold the value and
-- NULL where they don't, ordered by article number and size.
SELECT agru_anr AS anr, fili_fili AS fili, fili_kurz, agru_matchcode AS matchcode, deti_key_agru AS KeyAgru,
       deti_key_aaus AS ausfuehrung, grps_druck AS groesse, NULL AS groesse_us, NULL AS groesse_uk, NULL AS groesse_eu,
       deti_pos_ref AS pos_ref, deti_vk_akt AS vk_akt, NULL AS vk_akt_fili, NULL AS vk_akt_fili2,
       deti_mond AS vk_mond, NULL AS vk_mond_fili, NULL AS vk_mond_fili2,
       NULL AS barDaten, NULL AS code25int, NULL AS fremdEan, NULL AS Mand_kurz,
       deti_soll AS vk_soll, NULL AS vk_soll_fili, NULL AS vk_soll_fili2,
       deti_redu AS vk_redu, NULL AS vk_redu_fili, NULL AS vk_redu_fili2,
       NULL AS hauswaer, NULL AS filiwaer, NULL AS filiwaer2, NULL AS waer2, NULL AS vk_akt_EUR,
       NULL AS KontrNr, aaus_lianr AS Bestellnummer, agru_warengrp AS Warengruppe, NULL AS WarengruppenBez,
       NULL AS Saison, NULL AS Saisonbez, aaus_bild_name AS Bild, deti_editdat AS editdat, lief_lief,
       lief_kurz AS lief_kurzbez, aaus_farbe AS Farbe, NULL AS Farbbez, NULL AS Handelsmarke, NULL AS HandelsmarkeBez,
       agru_gg AS Groessengang, NULL AS Zugabetext, deti_ek_netto AS EkNetto, deti_ek_brutto AS EBrutto,
       aaus_lagerplatz AS Lagerplatz, NULL AS LagerNum, NULL AS Matr, NULL AS Matrbez, NULL AS Absatz, NULL AS Absatzbez,
       NULL AS Sohle, NULL AS Sohlebez, NULL AS Form, NULL AS Formbez, NULL AS Futter, NULL AS Futterbez,
       NULL AS Weite, NULL AS Weitebez, NULL AS Farbe_Id, NULL AS Farbe_Eas, NULL AS Farbe_Bez,
       agru_libez AS Model, aaus_war_eing_dat AS LetzterWE, NULL AS KeyKund,
       deti_mandant AS data_mandant, deti_key_agru AS data_key_agru, deti_key_aaus AS data_key_aaus, deti_pos_ref AS data_pos_ref,
       NULL AS KundenEtikett, NULL AS vedes_lieferantenanr
  FROM deti
  LEFT JOIN agru ON agru_mandant = deti_mandant AND agru_key_agru = deti_key_agru
  LEFT JOIN aaus ON aaus_mandant = deti_mandant AND aaus_key_agru = deti_key_agru AND aaus_key_aaus = deti_key_aaus
  LEFT JOIN grps ON grps_mandant = deti_mandant AND grps_gg = agru_gg AND grps_pos_ref = deti_pos_ref
  LEFT JOIN fili ON fili_mandant = deti_mandant AND fili_key_fili = deti_key_fili
  LEFT JOIN lief ON lief_mandant = deti_mandant AND lief_key_lief = agru_key_lief
 WHERE deti_mandant = @Mandant
   AND deti_jobnr = @JobNr
 ORDER BY agru_anr, deti_pos_ref
