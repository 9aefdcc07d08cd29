/*
 * Game Center enums for leaderboard scope and time span, invite responses, send mode, match type,
 * photo size, connection state, and turn-based match and participant status.
 */
using UnityEngine;

/// <summary>
/// FRIENDS is 0 and GLOBAL is 1, the reverse of GPCollectionType, so the two enums do not match
/// when cast by value.
/// </summary>
public enum GK_CollectionType
{
	GLOBAL = 1,
	FRIENDS = 0
}

public enum GK_InviteRecipientResponse
{
	Accepted,
	Declined,
	Failed,
	Incompatible,
	UnableToConnect,
	NoAnswer
}

public enum GK_MatchSendDataMode
{
	RELIABLE,
	UNRELIABLE
}

public enum GK_MatchType
{
	TurnBased,
	RealTime
}

public enum GK_PhotoSize
{
	GKPhotoSizeSmall,
	GKPhotoSizeNormal
}

public enum GK_PlayerConnectionState
{
	Unknown,
	Connected,
	Disconnected
}

public enum GK_TimeSpan
{
	TODAY = 0,
	WEEK = 1,
	ALL_TIME = 2
}

public enum GK_TurnBasedMatchStatus
{
	Unknown,
	Open,
	Ended,
	Matching
}

public enum GK_TurnBasedParticipantStatus
{
	Unknown,
	Invited,
	Declined,
	Matching,
	Active,
	Done
}
