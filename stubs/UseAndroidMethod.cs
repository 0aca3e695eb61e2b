// A plain stand-in for the Android ad service: no ad service exists here, so each call prints
// one line naming the ad it would show or hide.
using System;

public class UseAndroidMethod
{
    public static UseAndroidMethod myuse = new UseAndroidMethod();

    public void DisplayInterstitial() { Console.WriteLine("[ads] interstitial shown"); }
    public void DisPlayBannerWithPosition(int x, int y) { Console.WriteLine("[ads] banner shown at " + x + "," + y); }
    public void HideBanner() { Console.WriteLine("[ads] banner hidden"); }
}
