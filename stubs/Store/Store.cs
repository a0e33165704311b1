// Stand-in for the app store's in-app purchase of the full game, which MgrUnlock asks. It answers
// "not bought" and refuses every purchase; only a test's own call to SetBought makes it answer paid.
using System;

public static class Store
{
    static bool s_Bought;

    /// <summary>Raised when the full game has been paid for.</summary>
    public static event Action Bought;

    public static bool IsBought
    {
        get { return s_Bought; }
    }

    /// <summary>Asks the player to buy the full game; the stand-in refuses, and nothing is bought.</summary>
    public static void Purchase()
    {
    }

    /// <summary>For tests only: stands for a purchase that succeeds (true), or for a machine on which
    /// nothing was ever bought (false).</summary>
    public static void SetBought(bool bought)
    {
        s_Bought = bought;
        if (bought && Bought != null)
        {
            Bought();
        }
    }
}
