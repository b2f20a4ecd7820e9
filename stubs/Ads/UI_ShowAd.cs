// Stand-in for the ad service's component: it logs that an ad was asked for and shows none.
using UnityEngine;

public class UI_ShowAd : MonoBehaviour
{
    public void LoadNShow(bool isShow = true)
    {
        Debug.Log("[ad] asked for an ad" + (isShow ? "" : " (not shown)") + "; none is shown");
    }
}
