/*
 * Window that builds a vertical list of ProductObject rows from its products array. Start finds
 * the content area as the first child of the first child and takes the first row's position from
 * that area's first child. InitProducts then rebuilds the list, and UpdateButtons refreshes every
 * row after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class ProductShop : GUIWindow {
	public ProductType productsType;
	[HideInInspector]
	public Product[] products;
	[HideInInspector]
	public GameObject testObject;

	List<ProductObject> productObjects;
	RectTransform productsPlace;
	float startYPos;

	void Start(){		
		// The coin shop has no product rows, so setup is skipped.
		if (productsType == ProductType.Coins) return;
		productsPlace = transform.GetChild (0).transform.GetChild (0).GetComponent<RectTransform> ();
		startYPos = productsPlace.transform.GetChild(0).GetComponent<RectTransform> ().anchoredPosition.y;
		InitProducts ();
	}

	public void InitProducts()
	{
		if (productsPlace == null) return;
		// Rows from an earlier build are destroyed so a rebuild does not stack duplicates.
		if (productObjects != null) {
			foreach(ProductObject obj in productObjects){
				Destroy(obj.gameObject);
			}
			productObjects.Clear();
		}
		// Sorted by level, then by price, so cheaper items come first within a level.
		products = products.OrderBy(a => a.level).ThenBy(a => a.price).ToArray();
		productObjects = new List<ProductObject> ();
		int currentProduct = 0;
		GameObject prefab = (GameObject)Resources.Load("productPrefab");
		// The type is set on the loaded prefab itself, so every instance made below inherits it
		// before Init runs.
		prefab.GetComponent<ProductObject>().productType = productsType;
		for (int i = 0; i < products.Length; i++) {
			// Exclusive items are listed only once they are owned.
			if (products[i].exclusive && !SaveManager.IsProductBought(productsType, products[i].name))
				continue;
			GameObject product = Instantiate (prefab, productsPlace.transform) as GameObject;
			// Rows are 220 units apart, so with startYPos 0 the third row sits at -440; content
			// height is count*220+140, which is 800 for three rows.
			product.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, startYPos - currentProduct * 220);
			product.GetComponent<ProductObject> ().Init (products [i]);
			productObjects.Add(product.GetComponent<ProductObject>());
			currentProduct++;
		}
		productsPlace.sizeDelta = new Vector2(productsPlace.sizeDelta.x, currentProduct * 220 + 140);
	}

	public void TestInit()
	{
		productsPlace = transform.GetChild (0).transform.GetChild (0).GetComponent<RectTransform> ();
		startYPos = productsPlace.transform.GetChild(0).GetComponent<RectTransform> ().anchoredPosition.y;


		GameObject prefab = (GameObject)Resources.Load("productPrefab");		
		GameObject product = Instantiate (prefab, productsPlace.transform) as GameObject;
		
		product.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, startYPos);
		product.GetComponent<ProductObject> ().Init (products [0]);
		product.GetComponent<ProductObject>().UpdateButtons ();
		testObject = product;
	}

	public void UpdateButtons()
	{
		if (productObjects != null) {
			foreach(ProductObject obj in productObjects){
				obj.UpdateButtons ();
			}
		}
	}
}
