// Stand-in for the Google Mobile Ads types that the plug-in's interfaces name; nothing calls them.
namespace GoogleMobileAds.Api
{
	public class AdSize {}
	public class AdRequest {}
}
