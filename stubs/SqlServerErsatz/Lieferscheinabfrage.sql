-- Stand-in for SQL Server: a delivery-note statement over the stand-in's tables, as the print
-- service passes one to LieferscheinDatenErmittler.Execute: the positions of the delivery notes of
-- one print job with article, size, branches, supplier, user and booking prices.
SELECT agru_key_agru, aaus_key_aaus, lief_lief, lief_kurz, aaus_lianr, agru_anr, agru_libez,
       lsbp_ls_artikel, aaus_lagerplatz, lsbk_budat AS bkor_budat,
       an.fili_fili AS anFiliFili, an.fili_kurz AS anFiliKurz, von.fili_fili AS vonFiliFili, von.fili_kurz AS vonFiliKurz,
       lsbp_menge, lsbp_menge_offen,
       lsbp_vk_soll_charge_brutto AS bkor_vk_soll_charge_brutto, lsbp_vk_akt_brutto AS bkor_vk_akt_brutto,
       aaus_bild_name, benu_login, grps_pos_ref, grps_druck
  FROM dbo.lsbk
  JOIN dbo.lsbp ON lsbp_mandant = lsbk_mandant AND lsbp_key_lsbk = lsbk_key_lsbk
  JOIN dbo.agru ON agru_mandant = lsbp_mandant AND agru_key_agru = lsbp_key_agru
  JOIN dbo.aaus ON aaus_mandant = lsbp_mandant AND aaus_key_agru = lsbp_key_agru AND aaus_key_aaus = lsbp_key_aaus
  JOIN dbo.grps ON grps_mandant = lsbp_mandant AND grps_gg = agru_gg AND grps_pos_ref = lsbp_pos_ref
  JOIN dbo.lief ON lief_mandant = agru_mandant AND lief_key_lief = agru_key_lief
  JOIN dbo.fili an ON an.fili_mandant = lsbk_mandant AND an.fili_key_fili = lsbk_an_key_fili
  JOIN dbo.fili von ON von.fili_mandant = lsbk_mandant AND von.fili_key_fili = lsbk_von_key_fili
  LEFT JOIN dbo.benu ON benu_userid = lsbk_editor
 WHERE lsbk_mandant = @Mandant
   AND lsbk_djobnr = @JobNr
 ORDER BY lsbp_ls_artikel, grps_pos_ref
