/// <summary>
/// Paths of the data files under Resources, and their extensions.
/// </summary>
public static class FileConstants
{
	/// <summary>
	/// Appended to a bare name under a directory; for example ETC + "CardGoods" + CSVfileExt gives
	/// "etc/CardGoods.pdt", the shop's package list.
	/// </summary>
	public static readonly string CSVfileExt = ".pdt";
	public static readonly string ETC = "etc/";
	public static readonly string Market = "market";
	/// <summary>
	/// Directory prefixes end in "/", so a file name is appended directly with no separator.
	/// </summary>
	public static readonly string WaveUIDirectory = "waveui/";
	public static readonly string WaveDirectory = "wave/";
	public static readonly string MapDirectory = "map/";
	public static readonly string UnitDirectory = "unit/";
	public static readonly string UnitDataExt = ".upd";
	public static readonly string TutorialPath = "tutorial/";
	public static readonly string TutorialExt = ".pdt";
	/// <summary>
	/// Full paths with directory and extension are written out and passed to the loader as they
	/// stand; GameContext's constructor reads StageNumDataPath one map number per line.
	/// </summary>
	public static readonly string CoreEtherDataPath = "etc/CoreEther.pdt";
	public static readonly string GMSItemListPath = "gms/ItemList.pdt";
	public static readonly string GMSActionListPath = "gms/ActionList.pdt";
	public static readonly string BGMListPath = "sound/BGMList.pdt";
	public static readonly string StringTablePath = "string/";
	public static readonly string StringMatchPath = "string/StringMatch.pdt";
	public static readonly string StageNumDataPath = "etc/StageNumData.pdt";
}
