/*
 * Impression error codes. Values count up from 0 to NoAdFound = 6; ImpressionAlreadyVisible is
 * pinned to 8, so 7 is unused and later members run 9 to 18.
 */
namespace ChartboostSDK
{
	 public enum CBImpressionError {
		Internal,
		InternetUnavailable,
		TooManyConnections,
		WrongOrientation,
		FirstSessionInterstitialsDisabled,
		NetworkFailure,
		NoAdFound,
		ImpressionAlreadyVisible = 8,
		NoHostActivity,
		UserCancellation,
		InvalidLocation,
		VideoUnAvailable,
		VideoIdMissing,
		ErrorPlayingVideo,
		InvalidResponse,
		AssetsDownloadFailure,
		ErrorCreatingView,
		ErrorDisplayingView
	}
}
