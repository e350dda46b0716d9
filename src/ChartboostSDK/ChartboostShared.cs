using UnityEngine;

namespace ChartboostSDK {
	/// <summary>
	/// Specifies any errors that could occur when a click event fails
	/// </summary>
	public enum CBClickError {
		/// <summary>
		/// Of these, only UriInvalid and UriUnrecognized concern the link target itself.
		/// </summary>
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}

	/// <summary>
	/// Specifies whether to ignore, respect, or respect while buttons are visible
	/// </summary>
	public enum CBStatusBarBehavior {
		/// <summary>
		/// Ignore keeps no space for the status bar. Respect always keeps clear of it, and
		/// RespectButtons does so only while buttons are shown.
		/// </summary>
		Ignore,
		RespectButtons,
		Respect
	}

	/// <summary>
	/// A record of what level type is being reached.
	/// </summary>
	public enum CBLevelType {

		/// <summary>
		/// Highest level the player has reached.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,

		/// <summary>
		/// Area of the game world. Earth, Sky, Underworld, etc.
		/// </summary>
		CURRENT_AREA = 2,

		/// <summary>
		/// Level of the entity representing the player. For example, the 'hero'. Also applicable to guilds, and player owned monsters.
		/// </summary>
		CHARACTER_LEVEL = 3,

		/// <summary>
		/// Level count for any sequential level scheme not covered by other categories. Chapters, Stages, etc.
		/// </summary>
		OTHER_SEQUENTIAL = 4,

		/// <summary>
		/// Level count for any non-sequential level scheme not covered by other categories. Costumes, Episodes, etc.
		/// </summary>
		OTHER_NONSEQUENTIAL = 5
	}
}
