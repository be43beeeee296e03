// Stand-in for the ad service (Agent): no ad is shown; each call is noted in shown. A rewarded
// video (ShowFreeView) stands for one watched to its end, so its callback runs at once.
using System;
using System.Collections.Generic;

public class Agent
{
    private static Agent instance;
    public readonly List<string> shown = new List<string>();

    public static Agent Instance()
    {
        if (instance == null) instance = new Agent();
        return instance;
    }

    public void ShowCustom() { shown.Add("Custom"); }
    public void ShowBannerMB() { shown.Add("Banner"); }
    public void CloseBanner() { shown.Add("CloseBanner"); }
    public void ShowMore() { shown.Add("More"); }
    public void ShowPauseAD() { shown.Add("Pause"); }
    public void ShowPassLevelAD() { shown.Add("PassLevel"); }

    public void ShowFreeView(Action<int> onRewarded)
    {
        shown.Add("FreeView");
        onRewarded(1);
    }
}
