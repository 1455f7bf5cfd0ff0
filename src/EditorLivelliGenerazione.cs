using UnityEngine;

/// <summary>
/// La generazione dei pioli per l'EditorLivelli: i pioli da creare di un blocco, la creazione di un piolo nella
/// sua posizione sulla scala, la mappa del livello e il punteggio massimo.
/// </summary>
public static class EditorLivelliGenerazione
{
    public static class Piattaforme
    {
        /// <summary>
        /// I pioli speciali che GeneraLivelloCasuale mette in posizioni casuali.
        /// </summary>
        public static DatiPiolo[] pioliDaCreare;

        /// <summary>
        /// Un piolo per ognuno dei numeri calcolati nella descrizione del blocco, del tipo corrispondente.
        /// </summary>
        public static DatiPiolo[] PrendiPioliDaCreare(DescrizioneBlocco descrizione)
        {
            int[] numeri = { descrizione.numeroPioliMezzo, descrizione.numeroPioliMobili, descrizione.numeroPioliSalterini, descrizione.numeroPioliElettrizzati,
                descrizione.numeroPioliGhost, descrizione.numeroPioliSpezzati, descrizione.numeroPioliGhiacciati, descrizione.numeroPioliIncandescenti,
                descrizione.numeroPioliMagnetici, descrizione.numeroPioliInvertiti, descrizione.numeroPioliSpinati, descrizione.numeroPioliRazzo, descrizione.numeroPioliTeletrasporto };
            TipoPiolo[] tipi = { TipoPiolo.Mezzo, TipoPiolo.Mobile, TipoPiolo.Salterino, TipoPiolo.Elettrico,
                TipoPiolo.Ghost, TipoPiolo.Spezzato, TipoPiolo.Ghiacciato, TipoPiolo.Incandescente,
                TipoPiolo.Magnetico, TipoPiolo.Invertito, TipoPiolo.Spinato, TipoPiolo.Razzo, TipoPiolo.Teletrasporto };

            DatiPiolo[] pioli = new DatiPiolo[0];
            for (int i = 0; i < tipi.Length; i++)
                for (int j = 0; j < numeri[i]; j++)
                    LorrariaFramework.AggiungiAllArray(ref pioli, new DatiPiolo() { tipo = tipi[i] });
            return pioli;
        }

        /// <summary>
        /// Crea il piolo nella posizione data della scala, al posto di quello che c'era; i dati sono copiati, così
        /// il piolo non cambia con il modello da cui nasce.
        /// </summary>
        public static void CreaPiolo(EditorLivelli editor, int posizione, DatiPiolo dati)
        {
            Piolo pioloPresente = editor.PrendiPiolo(posizione);
            if (pioloPresente != null)
                Object.DestroyImmediate(pioloPresente.gameObject);

            GameObject prefab = editor.prefabPioli[(int)dati.tipo < editor.prefabPioli.Length ? (int)dati.tipo : 0];
            GameObject nuovoPiolo = Object.Instantiate(prefab, ControllerLivello.GetPosizionePiolo(posizione, editor.controllerLivello.altezzaVeraBase), Quaternion.identity, editor.containerPioli);
            nuovoPiolo.name = "Piolo_" + posizione;
            nuovoPiolo.GetComponent<Piolo>().dati = JsonUtility.FromJson<DatiPiolo>(JsonUtility.ToJson(dati));
        }

        /// <summary>
        /// La mappa del livello come la legge ControllerLivello: un piolo per posizione, normale dove l'editor non
        /// ne ha creato nessuno.
        /// </summary>
        public static DatiPiolo[] PrendiMappa(EditorLivelli editor)
        {
            DatiPiolo[] mappa = new DatiPiolo[editor.numeroPioli];
            for (int i = 0; i < mappa.Length; i++)
            {
                Piolo piolo = editor.PrendiPiolo(i);
                mappa[i] = piolo != null ? piolo.dati : new DatiPiolo() { tipo = TipoPiolo.Normale };
            }
            return mappa;
        }

        /// <summary>
        /// Mostra nell'editor il livello caricato: le sue mosse, il suo numero di pioli e un piolo per ogni posizione.
        /// </summary>
        public static void CreaMappa(EditorLivelli editor, Livello livello)
        {
            if (editor.listaAssetAmbientazioni != null)
                editor.CambiaAmbientazione(livello.ambientazione);
            editor.nomeLivello = livello.name;
            editor.mosseConsentite = livello.mosseConsentite;
            editor.numeroPioli = livello.mappa.Length;
            editor.containerPioli.DestroyChildren();
            for (int i = 0; i < livello.mappa.Length; i++)
                if (livello.mappa[i].tipo != TipoPiolo.Nessuno)
                    CreaPiolo(editor, i, livello.mappa[i]);
        }

        /// <summary>
        /// Un punto per ogni piolo salito, dal piolo dato fino all'ultimo del livello.
        /// </summary>
        public static float GetPunteggioMassimoPioli(ControllerLivello controllerLivello, EditorLivelli editor, int daPiolo)
        {
            float altezzaPartenza = ControllerLivello.GetPosizionePiolo(daPiolo, controllerLivello.altezzaVeraBase).y;
            float altezzaArrivo = ControllerLivello.GetPosizionePiolo(editor.numeroPioli - 1, controllerLivello.altezzaVeraBase).y;
            return Mathf.Max(0, (altezzaArrivo - altezzaPartenza) / Costanti.distanzaPioliY);
        }
    }
}
