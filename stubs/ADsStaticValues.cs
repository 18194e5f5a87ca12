// Stand-in for the game's ad service, which is not rebuilt here: it shows no ad and only counts
// the interstitials the game asks for.
public static class ADsStaticValues
{
    public static int interstitialsAsked;

    public static void InterAd()
    {
        interstitialsAsked++;
    }
}
