using UnityEngine;

public enum GPBoardTimeSpan
{
	/// <summary>
	/// Scores from the last 24 hours.
	/// </summary>

	TODAY = 0,
	/// <summary>
	/// Scores from the last 7 days.
	/// </summary>

	WEEK = 1,
	/// <summary>
	/// All-time scores (default).
	/// </summary>

	ALL_TIME = 2
}

public enum GPCollectionType
{
	/// <summary>
	/// GLOBAL is 0 here but 1 in GK_CollectionType.
	/// </summary>
	GLOBAL = 0,
	FRIENDS = 1
}


public enum GPAchievementState
{
	/// <summary>
	/// The default value 0 is STATE_UNLOCKED.
	/// </summary>
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2
}


public enum GPAchievementType
{
	/// <summary>
	/// Standard (notifying) achievement.
	/// </summary>
	TYPE_STANDARD = 0,
	/// <summary>
	/// Incremental achievement.
	/// </summary>
	TYPE_INCREMENTAL = 1
}

/// <summary>
/// States the <see cref="GooglePlayConnection"/> can be in.
/// 
/// </summary>
public enum GPConnectionState
{
	/// <summary>
	/// Values rise with connection progress, from 0 to 3.
	/// </summary>
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}

public enum GP_QuestSortOrder
{
	/// <summary>
	/// Quests that were updated most recently appear first.
	/// </summary>
	SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,
	/// <summary>
	/// Quests that are expiring soon are shown first.
	/// </summary>
	SORT_ORDER_ENDING_SOON_FIRST = 1
}

public enum GP_RTM_ParticipantStatus
{
	STATUS_NOT_INVITED_YET = 0,
	STATUS_INVITED = 1,
	STATUS_JOINED = 2,
	STATUS_DECLINED = 3,
	STATUS_LEFT = 4,
	STATUS_FINISHED = 5,
	STATUS_UNRESPONSIVE = 6
}

public enum GP_RTM_RoomStatus
{
	/// <summary>
	/// -1 sits outside the room statuses, which run from 0 to 3.
	/// </summary>
	ROOM_VARIANT_DEFAULT = -1,
	/**
	 * The room is pending, waiting to let people in.
	 */
	ROOM_STATUS_INVITING = 0,
	/**
	 * The room is found automatically, we're just waiting for the players to connect and start.
	 */
	ROOM_STATUS_AUTO_MATCHING = 1,
	/**
	 * In the process of connecting to the room.
	 */
	ROOM_STATUS_CONNECTING = 2,
	/**
	 * The room is active and ready for gameplay.
	 */
	ROOM_STATUS_ACTIVE = 3
}

public enum GP_RTM_PackageType
{
	RELIABLE,
	UNRELIABLE
}

/**
 * Possible statuses of Quests.
 */
public enum GP_QuestState
{

	/**
	 * The Quest will be open in the future.
	 */
	STATE_UPCOMING = 1,

	/**
	 * The Quest is open now.
	 */
	STATE_OPEN,

	/**
	 * The Quest has been accepted and is in progress.
	 */
	STATE_ACCEPTED,

	/**
	 * The Quest has been completed (all milestones have been reached).
	 */
	STATE_COMPLETED,

	/**
	 * The Quest is no longer active (it's past the end time).
	 */
	STATE_EXPIRED,

	/**
	 * The Quest has failed.
	 */
	STATE_FAILED
}

public enum GP_TBM_MatchesSortOrder
{
	/**
	 * Matches that were updated most recently appear first.
	 */
	SORT_ORDER_MOST_RECENT_FIRST,

	/**
	 * Matches should be sorted in a way which gives preference to matches that are more useful to show the user first.
	 */
	SORT_ORDER_SOCIAL_AGGREGATION
}
public enum GP_TBM_MatchStatus
{

	/**
	 * There match is still in the AutoMatching state, which means we're waiting for either more players to join, or we
	 * have not received enough auto-match players yet to start the game.
	 */
	MATCH_STATUS_AUTO_MATCHING = 0,

	/**
	 * The match is active and in progress.
	 */
	MATCH_STATUS_ACTIVE,

	/**
	 * The match has been completed.
	 */
	MATCH_STATUS_COMPLETE,

	/**
	 * The match expired due to inactivity, without finishing.
	 */
	MATCH_STATUS_EXPIRED,

	/**
	 * The match was canceled.
	 */
	MATCH_STATUS_CANCELED
}

public enum GP_TBM_ParticipantResult
{

	/** The result is not initialized. You might see this value if you retrieve participant data while the match is in
	 * progress. */
	MATCH_RESULT_UNINITIALIZED = -1,
	MATCH_RESULT_WIN = 0,
	MATCH_RESULT_LOSS = 1,
	MATCH_RESULT_TIE = 2,
	MATCH_RESULT_NONE = 3,
	/** This participant forfeited the match before it ended. */
	MATCH_RESULT_DISCONNECT = 4,
	/** This participant did not agree to the match results. */
	MATCH_RESULT_DISAGREED = 5

}

public enum GP_TBM_MatchTurnStatus
{
	MATCH_TURN_STATUS_INVITED,
	MATCH_TURN_STATUS_MY_TURN,
	MATCH_TURN_STATUS_THEIR_TURN,
	MATCH_TURN_STATUS_COMPLETE
}
public enum GP_InvitationType
{
	INVITATION_TYPE_REAL_TIME = 0,
	INVITATION_TYPE_TURN_BASED = 1
}
public enum GPGameRequestType
{
	/// <summary>
	/// TYPE_WISH follows as 2. The value 0 names no type.
	/// </summary>
	TYPE_GIFT = 1,
	TYPE_WISH
}

public enum GPLogLevel
{
	/// <summary>
	/// Values rise with severity, from VERBOSE 0 to ERROR 3.
	/// </summary>
	VERBOSE,
	INFO,
	WARNING,
	ERROR
}

public enum GP_AppStateStatusCodes
{
	STATUS_OK = 0,
	STATUS_INTERNAL_ERROR = 1,
	STATUS_CLIENT_RECONNECT_REQUIRED = 2,
	STATUS_NETWORK_ERROR_STALE_DATA = 3,
	STATUS_NETWORK_ERROR_NO_DATA = 4,
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
	STATUS_DEVELOPER_ERROR = 7,
	/// <summary>
	/// Codes 8 to 13 and 16 to 1999 have no member. Casting one of them gives an unnamed value.
	/// </summary>
	STATUS_INTERRUPTED = 14,
	STATUS_TIMEOUT = 15,
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
	STATUS_WRITE_SIZE_EXCEEDED = 2001,
	STATUS_STATE_KEY_NOT_FOUND = 2002,
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}

public enum GP_GamesActivityResultCodes
{
	/// <summary>
	/// The first three match the Android Activity result codes. Game-specific codes start at 10001.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008

}

public enum GoogleGender
{
	Unknown,
	Male,
	Female
}
