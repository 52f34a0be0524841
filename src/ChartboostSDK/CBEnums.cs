/*
 * Three Chartboost SDK enums: level types numbered from 1, status bar behaviors and click error
 * kinds.
 */
namespace ChartboostSDK
{
	public enum CBLevelType
	{
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA,
		CHARACTER_LEVEL,
		OTHER_SEQUENTIAL,
		OTHER_NONSEQUENTIAL
	}

	public enum CBStatusBarBehavior
	{
		Ignore = 0,
		
		RespectButtons,
		
		Respect
	}

	public enum CBClickError
	{
		UriInvalid = 0,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}


}
