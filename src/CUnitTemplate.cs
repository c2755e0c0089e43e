/// <summary>
/// The template data of one unit kind: a line of the unit table (unit/Enemy.upd):
/// "id,hp,shield,move speed,attack power,attack range,money,size,shell" (size: 0 small, 1 big;
/// shell: 0 bionic, 1 mechanic; ids above 1000 fly). Attack power, speed and range also stand for
/// the bars of the enemy encyclopedia (1 to 10).
/// </summary>
public class CUnitTemplate
{
	public int m_ModelCode;
	public CEnums.SHELL_TYPE m_ShellType;
	public CEnums.SIZE_TYPE m_SizeType;
	public float m_Shild;
	public float m_HP;
	public int m_Money;

	private float m_MoveSpeed;
	private float m_AtkPower;
	private float m_AttackRange;

	/// <summary>
	/// Reads the loader's current line.
	/// </summary>
	public CUnitTemplate(CSVLoader loader)
	{
		m_ModelCode = loader.GetInt();
		m_HP = loader.GetFloat();
		m_Shild = loader.GetFloat();
		m_MoveSpeed = loader.GetFloat();
		m_AtkPower = loader.GetFloat();
		m_AttackRange = loader.GetFloat();
		m_Money = loader.GetInt();
		m_SizeType = (CEnums.SIZE_TYPE)loader.GetInt();
		m_ShellType = (CEnums.SHELL_TYPE)loader.GetInt();
	}

	public bool IsAirUnit
	{
		get { return m_ModelCode > 1000; }
	}

	public static string GetEnemyLocalName(int modelCode)
	{
		LocalizedStringData strings = GameContext.GetInstance.localizedStringData;
		return strings.GetString(strings.UnitInfoTitleStrMatch[modelCode]);
	}

	/// <summary>
	/// The damage of one shot.
	/// </summary>
	public float GetAtkPower()
	{
		return m_AtkPower;
	}

	/// <summary>
	/// World units a second.
	/// </summary>
	public float GetMoveSpeed()
	{
		return m_MoveSpeed;
	}

	/// <summary>
	/// How near a core must be for the unit to fire at it, in world units.
	/// </summary>
	public float GetAttackRange()
	{
		return m_AttackRange;
	}
}
