using UnityEngine;
using System;

//Utility class per gestire le versioni dell'app
[Serializable]
public class Versione
{
    public string stringaVersione;
    public int majorVersion, minorVersion, hotfixVersion;

    public void Stampa()
    {
        Debug.Log(majorVersion + "." + minorVersion + "." + hotfixVersion);
    }

    public override string ToString()
    {
        return majorVersion + "." + minorVersion + "." + hotfixVersion;
    }

    //Operator Overloading

    /// <summary>
    /// Confronta due versioni e vede se una è maggiore dell'altra
    /// </summary>
    public static bool operator > (Versione uno, Versione due)
    {
        int unoVersioneMajor = uno.majorVersion;
        int unoVersioneMinor = uno.minorVersion;
        int unoVersioneHotifx = uno.hotfixVersion;

        int dueVersioneMajor = due.majorVersion;
        int dueVersioneMinor = due.minorVersion;
        int dueVersioneHotifx = due.hotfixVersion;

        if (unoVersioneMajor > dueVersioneMajor)
        {
            return true;
        }
        else if (unoVersioneMajor == dueVersioneMajor)
        {
            if (unoVersioneMinor > dueVersioneMinor)
            {
                return true;
            }
            else if (unoVersioneMinor == dueVersioneMinor)
            {
                if (unoVersioneHotifx > dueVersioneHotifx)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Confronta due versioni e vede se una è minore dell'altra
    /// </summary>
    public static bool operator < (Versione uno, Versione due)
    {
        int unoVersioneMajor = uno.majorVersion;
        int unoVersioneMinor = uno.minorVersion;
        int unoVersioneHotifx = uno.hotfixVersion;

        int dueVersioneMajor = due.majorVersion;
        int dueVersioneMinor = due.minorVersion;
        int dueVersioneHotifx = due.hotfixVersion;

        if (unoVersioneMajor < dueVersioneMajor)
        {
            return true;
        }
        else if (unoVersioneMajor == dueVersioneMajor)
        {
            if (unoVersioneMinor < dueVersioneMinor)
            {
                return true;
            }
            else if (unoVersioneMinor == dueVersioneMinor)
            {
                if (unoVersioneHotifx < dueVersioneHotifx)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Confronta le versioni tra di loro per vedere se sono uguali
    /// </summary>
    public static bool operator == (Versione uno, Versione due)
    {
        if (ReferenceEquals(uno, null) || ReferenceEquals(due, null)) return ReferenceEquals(uno, due);
        if(uno.majorVersion != due.majorVersion || uno.minorVersion != due.minorVersion || uno.hotfixVersion != due.hotfixVersion)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Confronta le versioni tra di loro per vedere se sono diverse l'una dall'altra
    /// </summary>
    public static bool operator != (Versione uno, Versione due)
    {
        if (ReferenceEquals(uno, null) || ReferenceEquals(due, null)) return !ReferenceEquals(uno, due);
        if (uno.majorVersion != due.majorVersion || uno.minorVersion != due.minorVersion || uno.hotfixVersion != due.hotfixVersion)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Confronta due versioni e vede se una è maggiore dell'altra o se sono uguali
    /// </summary>
    public static bool operator >= (Versione uno, Versione due)
    {
        return uno > due || uno == due;
    }

    /// <summary>
    /// Confronta due versioni e vede se una è minore dell'altra o se sono uguali
    /// </summary>
    public static bool operator <= (Versione uno, Versione due)
    {
        return uno < due || uno == due;
    }

    /// <summary>
    /// Agrees with == on the three numbers but returns false for null or non-Versione values
    /// instead of throwing.
    /// </summary>
    public override bool Equals(object oggettoDaComparare)
    {
        if (!(oggettoDaComparare is Versione))
        {
            return false;
        }

        Versione versioneDaComparare = (Versione)oggettoDaComparare;

        return majorVersion == versioneDaComparare.majorVersion && minorVersion == versioneDaComparare.minorVersion && hotfixVersion == versioneDaComparare.hotfixVersion;
    }

    /// <summary>
    /// Uses the same three fields as Equals, so equal versions hash alike. For 1.2.3 the steps are
    /// 17*23+1=392, 392*23+2=9018, 9018*23+3=207417.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked // Allow arithmetic overflow, numbers will just "wrap around"
        {
            int hashcode = 17;
            hashcode = hashcode * 23 + majorVersion;
            hashcode = hashcode * 23 + minorVersion;
            hashcode = hashcode * 23 + hotfixVersion;
            return hashcode;
        }
    }
}
