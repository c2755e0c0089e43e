using System.Collections.Generic;

/// <summary>
/// The unit templates of one kind ("Enemy": unit/Enemy.upd), by unit id.
/// </summary>
public class CUnitTemplateDatas
{
	/// <summary>
	/// The ids in the table's order.
	/// </summary>
	public List<int> UnitIDs = new List<int>();

	private Dictionary<int, CUnitTemplate> templates = new Dictionary<int, CUnitTemplate>();

	public CUnitTemplateDatas(string kind)
	{
		CSVLoader loader = new CSVLoader(FileConstants.UnitDirectory + kind + FileConstants.UnitDataExt);
		for (int i = 0; i < loader.LineMaxNum; i++)
		{
			CUnitTemplate template = new CUnitTemplate(loader);
			templates[template.m_ModelCode] = template;
			UnitIDs.Add(template.m_ModelCode);
			loader.NextLine();
		}
	}

	/// <summary>
	/// The template of the unit id; null if the table has none.
	/// </summary>
	public CUnitTemplate GetUnitTemplateData(int id)
	{
		CUnitTemplate template;
		return templates.TryGetValue(id, out template) ? template : null;
	}
}
