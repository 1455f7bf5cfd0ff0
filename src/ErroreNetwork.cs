/// <summary>
/// Outcomes of a network call; NessunErrore is value 0, so a default-initialised field holds it.
/// </summary>
public enum ErroreNetwork
{
	NessunErrore,
	ErroreParsing,
	CampoNonDisponibile,
	UsernameNonDisponibile,
	MailNonDisponibile,
	PasswordErrata,
	UsernameNonTrovato,
	MailNonTrovata,
	MailNecessaria,
	ErroreDiRete,
	ErroreSconosciuto
}
