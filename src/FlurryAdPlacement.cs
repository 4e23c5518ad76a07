/*
 * Ad placement choices: bottom banner (zero), top banner, or full screen.
 */
using UnityEngine;

public enum FlurryAdPlacement
{
    BannerBottom = 0,
    BannerTop,
    FullScreen
}
