/// <summary>
/// A species of the shop, born with its seed.
/// </summary>
public class SingoloRaxador
{
    public int seme;

    public SingoloRaxador(int seme)
    {
        this.seme = seme;
    }
}
