/// <summary>
/// Whether the menu screens are up, so the back key may act on them.
/// </summary>
public static class MenuUIManager
{
    public static bool isLoadUIFinished;
}
