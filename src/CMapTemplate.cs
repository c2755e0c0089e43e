using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One navigation map: its tower bases, its navmesh triangles, its cores, the enemies' spawn points
/// and their paths to the main core, and the stage's starting money and ether. A map file
/// (map/StageNN.pdt, a later map of the stage map/StageNN_2.pdt) holds one record a line:
/// "money,N", "ether,N", "core,location,type,x,y,z,hp,shield", "spawn,index,x,y,z",
/// "path,spawn index,x,z,x,z,..." (from the spawn point to the main core) and "base,x,y,z[,triangle...]" (the
/// navmesh triangles that the base also covers, beside its own index, which the tutorial points at).
/// </summary>
public class CMapTemplate
{
	public class CoreInfo
	{
		public int location;
		public CoreBase.CORETYPE type;
		public Vector3 position;
		public float hp;
		public float shield;
	}

	public List<CBASE__> BaseTower = new List<CBASE__>();
	public Dictionary<int, MapTriangle> MapTriangle = new Dictionary<int, MapTriangle>();
	public List<CoreInfo> Cores = new List<CoreInfo>();
	public List<Vector3> SpawnPoints = new List<Vector3>();
	public List<List<Vector3>> Paths = new List<List<Vector3>>();
	public int StartMoney;
	public int StartEther;

	public static CMapTemplate Load(string mapName)
	{
		CMapTemplate map = new CMapTemplate();
		CSVLoader loader = new CSVLoader(FileConstants.MapDirectory + mapName + FileConstants.CSVfileExt);
		for (int i = 0; i < loader.LineMaxNum; i++)
		{
			switch (loader.GetString())
			{
			case "money":
				map.StartMoney = loader.GetInt();
				break;
			case "ether":
				map.StartEther = loader.GetInt();
				break;
			case "core":
				CoreInfo core = new CoreInfo();
				core.location = loader.GetInt();
				core.type = (CoreBase.CORETYPE)loader.GetInt();
				core.position = ReadPosition(loader);
				core.hp = loader.GetFloat();
				core.shield = loader.GetFloat();
				map.Cores.Add(core);
				break;
			case "spawn":
				loader.GetInt();
				map.SpawnPoints.Add(ReadPosition(loader));
				break;
			case "path":
				loader.GetInt();
				List<Vector3> path = new List<Vector3>();
				for (string x = loader.GetString(); x != null; x = loader.GetString())
				{
					path.Add(new Vector3(float.Parse(x, System.Globalization.CultureInfo.InvariantCulture), 0f, loader.GetFloat()));
				}
				map.Paths.Add(path);
				break;
			case "base":
				CBASE__ towerBase = new CBASE__();
				towerBase._listIdxTris = new List<int> { map.BaseTower.Count };
				towerBase._v3PositionCenter = ReadPosition(loader);
				for (string tri = loader.GetString(); tri != null; tri = loader.GetString())
				{
					towerBase._listIdxTris.Add(int.Parse(tri));
				}
				foreach (int tri in towerBase._listIdxTris)
				{
					map.MapTriangle[tri] = new MapTriangle(towerBase._v3PositionCenter);
				}
				map.BaseTower.Add(towerBase);
				break;
			}
			loader.NextLine();
		}
		return map;
	}

	public CoreInfo FindCore(int location)
	{
		return Cores.Find(core => core.location == location);
	}

	private static Vector3 ReadPosition(CSVLoader loader)
	{
		return new Vector3(loader.GetFloat(), loader.GetFloat(), loader.GetFloat());
	}
}
