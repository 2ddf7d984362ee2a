/*
 * Admin page for creating promo codes on the game server. The type selector cycles through each
 * shop's product type, then Coins, Points and Mssg, which take free text instead of a product
 * name. _AddPromo_ builds a prize string from the choice, sends it with the one-time flag and
 * shows the returned code. The other pages download the current and used code lists into text
 * fields.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PromoHelper : MonoBehaviour {
	public ProductShop[] shops;
	public Text typeText;
	public Text nameText;
	public Text oneTimeText;

	public Text currentCodes;
	public Text usedCodes;

	public GameObject adminButtons;
	public GameObject nameButton;

	public GameObject[] pages;

	public InputField input;

	int currentProdNum;
	int currentShopNum;

	bool oneTime = true;
	bool inputable
	{
		// Indices past the shops are the three free-text types.
		get{ return currentShopNum >= shops.Length;}
	}

	void OnEnable () {
		adminButtons.SetActive (SaveManager.adminMode);
	}

	void Start () {
		_ChangeType_ ();
	}

	public void _UpdateCurrent_()
	{
		StartCoroutine (IUpdateCurrent());
	}

	public void _UpdateUsed_()
	{
		StartCoroutine (IUpdateUsed ());
	}

	IEnumerator IUpdateCurrent()
	{
		WWW result = new WWW (WWWHelper.GameURL + "PromoCodes/promos.txt");
		yield return result;

		currentCodes.text = result.text;
	}

	IEnumerator IUpdateUsed()
	{
		WWW result = new WWW (WWWHelper.GameURL + "PromoCodes/usedPromos.txt");
		yield return result;

		usedCodes.text = result.text;
	}

	public void _SelectPage_(int pageIndex)
	{
		_UpdateCurrent_ ();
		_UpdateUsed_ ();
		for (int i = 0; i < pages.Length; i++) {
			pages[i].SetActive(i == pageIndex);
		}
	}

	public void _ChangeType_()
	{
		// currentShopNum runs from 0 to shops.Length+2 and then wraps; the call from Start first
		// moves it from 0 to 1.
		currentShopNum++;

		if (currentShopNum == shops.Length) typeText.text = "Coins";
		if (currentShopNum == shops.Length+1) typeText.text = "Points";
		if (currentShopNum == shops.Length+2) typeText.text = "Mssg";

		if (currentShopNum >= shops.Length + 3) currentShopNum = 0;

		input.gameObject.SetActive (inputable);
		nameButton.gameObject.SetActive (!inputable);
		if (!inputable) {
			typeText.text = shops[currentShopNum].productsType.ToString();
			// Set to -1 so _ChangeName_ lands on the shop's first product.
			currentProdNum = -1;
			_ChangeName_();
		}
	}

	public void _ChangeName_()
	{
		currentProdNum++;

		ProductShop shop = shops [currentShopNum];

		// Wraps back to the first product after the last one.
		if (shop.products.Length <= currentProdNum) currentProdNum = 0;

		nameText.text = shops [currentShopNum].products [currentProdNum].name;
	}

	public void _ChangeOneTime_()
	{
		oneTime = !oneTime;
		oneTimeText.text = oneTime ? "Одноразовый" : "Многоразовый";
	}

	public void _AddPromo_()
	{
		// For example, Cloth with item "hat" gives "clothes_hat", and Coins with input 500 gives
		// "coins_500".
		string prize = typeText.text == "Cloth" ? "clothes_" : typeText.text.ToLower () + "_";
		prize +=  inputable ? input.text : nameText.text;
		string one = oneTime ? "oneTime" : "lot";
		StartCoroutine (IAddPromo (prize, one));
	}

	IEnumerator IAddPromo(string prize, string one)
	{
		WWW result = new WWW (string.Format(WWWHelper.GameURL + "PromoCodes/addPromo.php?prize={0}&oneTime={1}&generateAuto=true", 
			WWW.EscapeURL(prize), WWW.EscapeURL(one)));

		yield return result;

		Windows.GetWindow<WindowDialog> ().OpenInfo ("Добавлено! Код: " + result.text, null);
	}

}
