/// <summary>
/// One entry of a wave script (wave/StageNN.pdt, one entry a line in time order:
/// "type,time,wave index,location,enemy id"). A UNIT entry sends one enemy of m_EnemyID from the
/// spawn point m_Location; a CORE_ACTIVATION entry brings up the core at m_Location.
/// </summary>
public class WaveProperty
{
	/// <summary>
	/// Entry types, numbered as in WaveConstant; the four weather events take the codes 4 to 7.
	/// </summary>
	public enum WaveType
	{
		UNIT = WaveConstant.UNIT,
		MAP_SCROLL = WaveConstant.MAPCHANGE,
		CRUISER = WaveConstant.CRUISER,
		FOG_OFF = 4,
		RAIN_PACKET_ON = 5,
		SNOW_FALL_SLOW_ON = 6,
		TORNADO_ON = 7,
		CORE_ACTIVATION = WaveConstant.COREADD,
		CHECK_POINT = WaveConstant.CHECKPOINT_SAVE
	}

	public int m_Type;
	public int m_Index;
	public int m_Location;
	public int m_EnemyID;
	public float m_Time;

	public WaveProperty()
	{
	}

	/// <summary>
	/// Reads the loader's current line; the caller moves to the next.
	/// </summary>
	public WaveProperty(CSVLoader loader)
	{
		m_Type = loader.GetInt();
		m_Time = loader.GetFloat();
		m_Index = loader.GetInt();
		m_Location = loader.GetInt();
		m_EnemyID = loader.GetInt();
	}
}
