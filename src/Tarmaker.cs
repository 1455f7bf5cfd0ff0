/// <summary>
/// A species of the shop, born with its seed.
/// </summary>
public class Tarmaker
{
    public int seme;

    public Tarmaker(int seme)
    {
        this.seme = seme;
    }
}
