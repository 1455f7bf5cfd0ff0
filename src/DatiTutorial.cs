/*
 * Asset for one tutorial step: text, finger animation, inputs that advance it, allowed moves and
 * waiting mode.
 */
using UnityEngine;

[CreateAssetMenu]
public class DatiTutorial : ScriptableObject
{
	public StringaTradotta scritta;

	public TipoAnimazioneDitoTutorial animazioneDito;

	public TipoComandoInput[] comandoPerProseguire;

	public DatiMosseConsentite mosseConsentite;

	public bool modalitaAttesa;
}
