using UnityEngine;



public enum FB_RequestActionType  {
	Send, 
	AskFor, 
	Turn, 
	/// <summary>
	/// Undefined is 3, the last member.
	/// </summary>
	Undefined
}

public enum FB_AppRequestState {
	Pending, 
	Deleted 
}
public enum FB_PermissionStatus  {
	Granted, 
	Declined 
}

public enum FB_Gender  {
	/// <summary>
	/// There is no zero member, so an unset value matches neither gender.
	/// </summary>
	Male = 1, // Male field is equal to 1 and it's needed for platforms mapping
	Female = 2 // Female field is equal to 2 and it's needed for platforms mapping
}
public enum FB_ProfileImageSize  {
	large,
	normal,
	small, 
	square 
}
public enum FB_HttpMethod  {
	GET,
	POST,
	DELETE
}
