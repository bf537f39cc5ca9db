/// <summary>
/// Lists three outcomes to show after a win, numbered 0 to 2, with eNothing as the default 0 value.
/// </summary>
public enum WhatToShowAfterWinning {
	eNothing = 0,
	eNews = 1,
	eRevMobAd = 2,
}
