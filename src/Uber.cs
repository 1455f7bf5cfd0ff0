/// <summary>
/// A species of the shop, born with its seed.
/// </summary>
public class Uber
{
    public int seme;

    public Uber(int seme)
    {
        this.seme = seme;
    }
}
