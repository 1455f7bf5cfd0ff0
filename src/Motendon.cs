/// <summary>
/// A species of the shop, born with its seed.
/// </summary>
public class Motendon
{
    public int seme;

    public Motendon(int seme)
    {
        this.seme = seme;
    }
}
