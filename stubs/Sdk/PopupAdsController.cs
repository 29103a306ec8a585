// Stand-in for the pop-up ads SDK: keeps the ad list the server sends.
using Newtonsoft.Json.Linq;

public class PopupAdsController
{
    public static PopupAdsController instance = new PopupAdsController();

    public JToken adsList;

    public void SetAdsList(JToken ads)
    {
        adsList = ads;
    }
}
