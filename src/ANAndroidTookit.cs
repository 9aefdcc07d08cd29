/*
 * Shared enums for the Android plugin layer. They cover yes/no flags, camera capture and image
 * formats, in-app product kinds, social and license-check results, dialog outcomes, plus-button
 * styling, push services, permission states, in-app resolutions and banner sizes. Several enums
 * carry explicit integer values, so a cast to or from int gives exactly those numbers.
 */
using UnityEngine;

public enum AN_Bool {
	Yes,
	No
}

public enum AN_CameraCaptureType {
	Thumbnail,
	FullSizePhoto
}

public enum AN_InAppType {
	Consumable,
	NonConsumable,
	Subscription
}

public enum AN_SoomlaSocialProvider
{
	FACEBOOK = 1,
	TWITTER = 2,
	GOOGLE = 3,
	INSTAGRAM = 4
}

public enum AN_SoomlaEventType {
	SOOMLA_EVENT_STARTED = 1,
	SOOMLA_EVENT_FINISHED = 2,
	SOOMLA_EVENT_CNACELED = 3,
	SOOMLA_EVENT_FAILED = 4
};

public enum AN_LicenseRequestResult {
	RESULT_LICENSED,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN
}


/// <summary>
/// RESULT_OK is -1 and RESULT_CANCELED is 0, so an int result of 0 maps to cancelled, not OK.
/// </summary>
public enum AdroidActivityResultCodes {
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1


}

public enum AndroidCameraImageFormat {
	JPG,
	PNG
}

public enum AndroidDialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

public enum AN_PlusBtnSize {
	SIZE_SMALL,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD
}

public enum AN_PlusBtnAnnotation {
	ANNOTATION_NONE,
	ANNOTATION_BUBBLE,
	ANNOTATION_INLINE
}

public enum AN_PushNotificationService {
	Google,
	OneSignal,
	Parse
}
/// <summary>
/// Granted is 0 and denied is -1, the same numbers Android's PackageManager uses for permission
/// checks.
/// </summary>
public enum AN_PermissionState {
	PERMISSION_GRANTED = 0,
	PERMISSION_DENIED = -1
}

public enum GADInAppResolution
{
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE = 1,
	RESOLUTION_INVALID_PRODUCT = 2,
	RESOLUTION_CANCELLED = 3
}

/// <summary>
/// Values start at 1, so default(GADBannerSize), which is 0, is not any named size.
/// </summary>
public enum GADBannerSize {
	
	/** 320x50 at 160dp sreen density */
	BANNER = 1,
	
	/** Phone and tablet banner ad sizes**/
	SMART_BANNER = 2,
	
	/** 468x60 at 160dp sreen density */
	FULL_BANNER = 3,
	
	/** 728x90 at 160dp sreen density */
	LEADERBOARD = 4,
	
	/** 300x250 at 160dp sreen density */
	MEDIUM_RECTANGLE = 5
}
