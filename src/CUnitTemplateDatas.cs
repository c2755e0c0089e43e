using UnityEngine;

/// <summary>
/// The unit templates of one kind ("Enemy").
/// </summary>
public class CUnitTemplateDatas
{
	public CUnitTemplateDatas(string kind)
	{
		throw new System.NotImplementedException();
	}

	public CUnitTemplate GetUnitTemplateData(int id)
	{
		throw new System.NotImplementedException();
	}
}
