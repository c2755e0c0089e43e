/// <summary>
/// One goods line of the crystal shop (id, price, name).
/// </summary>
public class CrystalGoods
{
	public int id;
	public float price;
	public string name;
}
