namespace ChartboostSDK
{
	/**
	 * The type of level being loaded in `didInitializeLevelWithInfo:`. Levels hit during training are `{CBLevelTypeOtherSequential, 1}`. If you want to use Chartboost's Reengagement and Live Events tools, please set your level type as thoroughly as possible.
	 * 
	 * - `CBLevelTypeHighestLevelReached` - If your app is a game that has a tutorial, the tutorial counts as levels 1 - 3. Then, to achieve level 1 you have complete the Beginner course, level 2 is Advanced and level 3 is Elite and complete.
	 * - `CBLevelTypeCurrentArea` - Eg: Forest, City
	 * - `CBLevelTypeCharacterLevel` - Eg: Level 36 out of 1000
	 * - `CBLevelTypeOtherSequential` - Eg: Get to your destination 53 out of 60
	 * - `CBLevelTypeOtherNonsequential` - Eg: Ranked
	 */
	public enum CBLevelType
	{
	    /// <summary>
	    /// Numbering starts at 1, so default(CBLevelType), which is 0, names no member. The
	    /// explicit values stay fixed if members are reordered.
	    /// </summary>
	    HIGHEST_LEVEL_REACHED = 1,            // 1
	    CURRENT_AREA = 2,                     // 2
	    CHARACTER_LEVEL = 3,                  // 3
	    OTHER_SEQUENTIAL = 4,                 // 4
	    OTHER_NONSEQUENTIAL = 5               // 5
	};
}
