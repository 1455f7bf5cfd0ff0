/// <summary>
/// Numeri associati alle skin che uso per salvarle. Questo enumeratore non ha diversificate 
/// le Skin Husband dalle Skin Wife, quindi attenzione alla logica che si crea.
/// </summary>
public enum Skin
{
    /// <summary>
    /// The numbers are explicit so saved skins stay stable; never renumber, and give a new skin the
    /// next free value, 18.
    /// </summary>
    Normale = 0, Punk = 1, Scheletro = 2, Carcerato = 3, Topolino = 4, Palombaro = 5,
    Rana = 6, Robot = 7, Inuit = 8, Tentacolo = 9, Pirata = 10, Mummia = 11,
    Astronauta = 12, Mozzata = 13, Homer = 14, Ape = 15, Armatura = 16, Motociclista = 17
}
