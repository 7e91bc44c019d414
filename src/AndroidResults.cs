using UnityEngine;


// <summary>
// 
// This enum contains constants that correspond to the predefined
// Android Activity's results codes
// 
// You can use these constants to check if the Android service's result is success or not.
// 
// </summary>
// 
public enum AdroidActivityResultCodes{
	/// <summary>
	/// Success is -1, not 0, so test against RESULT_OK rather than for zero.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	/// <summary>
	/// Codes from 1 upward are left for app-defined results.
	/// </summary>
	RESULT_FIRST_USER = 1
}



// <summary>
// 
// This enum contains constants that correspond to the predefined
// Google Play Services's results codes
// 
// You can use these constants to check if the Google Play Services's result is success or not.
// 
// </summary>
// 
public enum GP_GamesActivityResultCodes { 
	/// <summary>
	/// The first three match AdroidActivityResultCodes, so an int compares the same against either
	/// enum; custom codes start at 10001.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1, 
	// custom
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED	 = 10002,
	RESULT_LICENSE_FAILED	 = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM		 = 10005,
	RESULT_NETWORK_FAILURE   = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008
 }


// <summary>
// 
// This enum contains constants that correspond to the predefined
// Google Play Services's status codes.
// 
// You can use these constants to check if the Google Play Services's result is success or not.
// 
// </summary>
// 
public enum GP_AppStateStatusCodes {

	/** Successful result. The requested operation was completed normally. */
	STATUS_OK                             =  0,

	/** Internal error. There was an internal error communicating with Google Play services. */
	STATUS_INTERNAL_ERROR                 =  1,

	/**
	 * Client disconnection required. The user has re-authenticated for a different user. Any
	 * pending methods will fail with this error and any new attempts to call methods will also
	 * fail with this error. In this case users should re-instantiate their client instance.
	 */
	STATUS_CLIENT_RECONNECT_REQUIRED      =  2,

	/** Certain operations are only available if the device is connected to the network. */
	STATUS_NETWORK_ERROR_STALE_DATA       =  3,

	/** Certain operations are only available if the device is connected to the network. */
	STATUS_NETWORK_ERROR_NO_DATA          =  4,

	/** Certain operations are only available if the device is connected to the network. */
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED    =  5,

	/** Certain operations are only available if the device is connected to the network. */
	STATUS_NETWORK_ERROR_OPERATION_FAILED    =  6,

	/// <summary>
	/// Numbering jumps from 7 to 14, 15 and the 2000 block; members carry explicit values, so never
	/// derive one from its position.
	/// </summary>
	STATUS_DEVELOPER_ERROR                =  7,

	/** The operation was interrupted before it could be completed. */
	STATUS_INTERRUPTED                    =  14,

	/** The operation timed out. */
	STATUS_TIMEOUT                        = 15,

	/** The operation failed because the version is out of date. Local data will be returned. */
	STATUS_WRITE_OUT_OF_DATE_VERSION      = 2000,

	/** The operation failed because the state key exceeded the size quota. */
	STATUS_WRITE_SIZE_EXCEEDED            = 2001,

	/** The operation failed because the state key was not found. */
	STATUS_STATE_KEY_NOT_FOUND            = 2002,

  /**
   * The operation failed because adding one more state key would exceed the
   * limit.
   */
	STATUS_STATE_KEY_LIMIT_EXCEEDED       = 2003
}



// <summary>
// 
// This enum contains constants that correspond to the predefined
// Google Play Services's status codes related to Real Time Multiplayer.
// 
// You can use these constants to check if the Google Play Services's result is success or not.
// 
// </summary>
// 
public enum GP_RTM_RoomStatus {
	/// <summary>
	/// The -1 default sits in the same enum as the room statuses, which start at 0.
	/// </summary>
	ROOM_VARIANT_DEFAULT = -1,
	ROOM_STATUS_INVITING = 0,
	// room is being auto-matched (waiting for players to join)
	ROOM_STATUS_AUTO_MATCHING = 1,
	// someone accepted the invitation, ready to connect
	ROOM_STATUS_CONNECTING = 2,
	// all players are connected, room is active
	ROOM_STATUS_ACTIVE = 3
}


public enum GP_RTM_ParticipantStatus {
	// placeholder for players that will be auto-matched
	STATUS_NOT_INVITED_YET = 0,
	// invited to join room, waiting for response
	STATUS_INVITED = 1,
	// user has joined the room	
	STATUS_JOINED = 2,
	// user has declined the invitation
	STATUS_DECLINED = 3,
	// user left the room
	STATUS_LEFT = 4,
	// finished, left the room
	STATUS_FINISHED = 5,
	// gap between connected, but not respond
	STATUS_UNRESPONSIVE = 6
}



/// <summary>
/// Same values as GP_RTM_PackageType; keep the two aligned if either changes.
/// </summary>
public enum GP_RTM_MessageType {
	/** Reliable message. */
	Reliable = 0,

	/** Unreliable message. */
	Unreliable = 1
	
}

// device play services status
public enum GP_PlayServicesStatus {
	SUCCESS = 0,
	SERVICE_MISSING = 1,
	/// <summary>
	/// Declaration order is not numeric order: 18 comes before 2, 3 and 9.
	/// </summary>
	SERVICE_UPDATING = 18,
	SERVICE_VERSION_UPDATE_REQUIRED = 2,
	SERVICE_DISABLED = 3,
	SERVICE_INVALID = 9
}

// current GPGS connection state
public enum GPConnectionState {
	/// <summary>
	/// Values rise with connection progress, from unconfigured 0 to connected 3.
	/// </summary>
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}

public enum GPLogLevel
{
	/// <summary>
	/// Ordered by severity, so a higher value means a more serious log level.
	/// </summary>
	VERBOSE = 0,
	INFO = 1,
	WARNING = 2,
	ERROR = 3
}

public enum GPCollectionType
{
	GLOBAL = 0,
	FRIENDS = 1
}


public enum GPBoardTimeSpan {
	TODAY = 0,
	WEEK = 1,
	ALL_TIME = 2
}


public enum GPGameRequestType {
	/// <summary>
	/// Request types start at 1; no member has value 0.
	/// </summary>
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}

public enum GP_RTM_PackageType {
	RELIABLE = 0,
	UNRELIABLE = 1
}

public enum GP_InvitationType {
	INVITATION_TYPE_REAL_TIME = 0,
	INVITATION_TYPE_TURN_BASED	= 1
}


public enum GPAchievementState
{
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2
}

public enum GPAchievementType
{
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}

public enum GP_QuestsSelect {
	SELECT_UPCOMING = 1,

	SELECT_OPEN = 2,

	SELECT_ACCEPTED = 3,

	/// <summary>
	/// Values 101 and 102 are interleaved with 1 to 6; sort by value, not declaration, if order
	/// matters.
	/// </summary>
	SELECT_COMPLETED_UNCLAIMED = 101,

	SELECT_COMPLETED = 4,

	/** Select quests that are full but are ending soon. */
	SELECT_ENDING_SOON = 102,

	SELECT_EXPIRED = 5,

	SELECT_FAILED = 6,
}

public enum GP_QuestSortOrder {
	  /** Sort the quests by the most recently updated. */
	  SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,

	  /** Sort the quests by the soonest to end. */
	  SORT_ORDER_ENDING_SOON_FIRST = 1
}

/// <summary>
/// States 1 to 6 share their numbers with the matching GP_QuestsSelect members.
/// </summary>
public enum GP_QuestState {
	/** Represents a state where the quest will become available soon. */
	  STATE_UPCOMING = 1,

	  /** Represents a state where the quest is open and ready to be accepted. */
	  STATE_OPEN = 2,

	  /**
	   * Represents a state where a player has accepted the quest but has not
	   * yet completed the requirements of the quest.
	   */
	  STATE_ACCEPTED = 3,

	  /**
	   * Represents a state where the player has accepted the quest and has
	   * completed the requirements of the quest.
	   */
	  STATE_COMPLETED = 4,

	  /** Represents a state where the quest is no longer available. */
	  STATE_EXPIRED = 5,

	  /** Represents a state where the player has failed the quest. */
	  STATE_FAILED = 6,
}
