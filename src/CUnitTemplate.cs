using UnityEngine;

/// <summary>
/// The template data of one unit kind.
/// </summary>
public class CUnitTemplate
{
	public int m_ModelCode;
	public CEnums.SHELL_TYPE m_ShellType;
	public CEnums.SIZE_TYPE m_SizeType;
	public float m_Shild;

	public static string GetEnemyLocalName(int modelCode)
	{
		throw new System.NotImplementedException();
	}

	public float GetAtkPower()
	{
		throw new System.NotImplementedException();
	}

	public float GetMoveSpeed()
	{
		throw new System.NotImplementedException();
	}

	public float GetAttackRange()
	{
		throw new System.NotImplementedException();
	}
}
