/*
 * Serializable shop item data edited in the Inspector; name is the key used for ownership, applied
 * state and food counts.
 */
using UnityEngine;

[System.Serializable]
public class Product {
	[SerializeField]
	public ProductType type;
	[SerializeField]
	public string name;
	[SerializeField]
	public bool forAds;
    [SerializeField]
    public bool exclusive;
    [SerializeField]
	public int price;
    [SerializeField]
    public int levelPoints;
    [SerializeField]
    public int level;
	[SerializeField]
	public Sprite image;

	[SerializeField]
	public Color color;
	[SerializeField]
	public ClothType clothType;
	[SerializeField]
	public GameObject obj;
	[SerializeField]
	public string id;

	[SerializeField]
	public Sprite wall;
	[SerializeField]
    public Texture2D floor;

	/// <summary>
	/// New items default to level 1, price 0 and no ad unlock.
	/// </summary>
	public Product()
	{
		name = string.Empty;
		forAds = false;
		price = 0;
		level = 1;
		image = null;
		obj = null;
	}
}
