/// <summary>
/// Plain enums listing achievements, leaderboards, events, page views, purchases, and the
/// analytics, social and ad-network adapters, plus a merge-type choice.
/// </summary>
public enum eAchievement {
	achievement1 = 0
}

public enum eLeaderboard {
	score = 0
}

public enum eEvent {
	play = 0,
	score = 1
}

public enum ePageView {
	pageview1 = 0,
	pageview2 = 1,
	pageview3 = 2
}

public enum eIAP {
	NoAds = 0
}

public enum eAnalytics {
	Test = 0,
	GoogleAnalytics = 1,
	Flurry = 2,
	Playnomics = 3
}

public enum eSocialAdapter {
	Test = 0,
	Facebook = 1,
	Twitter = 2,
	LINE = 3,
	WeChat = 4,
	GameCenter = 5,
	GooglePlayServices = 6
}

/// <summary>
/// Every member in this file has an explicit value, so reordering members leaves their integers
/// unchanged.
/// </summary>
public enum eAdNetwork {
	Test = 0,
	Playhaven = 1,
	Chartboost = 2,
	Vungle = 3,
	AdColony = 4,
	Tapjoy = 5,
	Metaps = 6,
	Flurry = 7,
	AdMob = 8
}

public enum eMergeType {
	Replace = 0,
	HigherIsBetter = 1,
	LowerIsBetter = 2
}
