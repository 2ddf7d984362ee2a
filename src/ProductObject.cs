/*
 * One shop row: Init binds a Product and draws its name, price and icon, then UpdateButtons shows
 * one action for it based on saved state. Buying goes through BuyManager, an ad unlock plays a
 * rewarded video that calls GetFreeProduct, and applying or removing writes to SaveManager and
 * asks WindowShop to redraw. Every action ends by re-running UpdateButtons, and OnEnable does the
 * same, so a reopened row is current.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class ProductObject : MonoBehaviour
{
	public ProductType productType; 
	public Text productNameText;
	public Text priceText;
	public Text levelNeededText;
	public Text appliedText;
	public Text timerText;
    public Text countText;
	public Image productIcon;
    public Image mask;
    public GameObject buttonBuy;
	public GameObject buttonLevelLock;
	public GameObject buttonApply;
	public GameObject buttonApplied;
	public GameObject adsWatch;
    public GameObject countObject;
    [HideInInspector]
	public Product prod;
    private bool timerPlus;
    public void Init(Product product)
	{
		prod = product;
		productNameText.text = prod.name;
		priceText.text = prod.price.ToString();
        if (productType == ProductType.Background)
        {
            mask.enabled = true;
            // Background icons are masked and resized to a 125×125 square.
            productIcon.GetComponent<RectTransform>().sizeDelta = Vector2.one*125;
        }
        productIcon.sprite = prod.image;
		UpdateButtons ();
	}

	void OnEnable()
	{
		UpdateButtons ();
	}

	public virtual void UpdateButtons()
	{
		// Every action button is hidden first, so only the case chosen below stays visible; types
		// other than Food, Cloth and Background show none.
		buttonBuy.SetActive(false);
		buttonLevelLock.SetActive(false);
		buttonApply.SetActive(false);
		buttonApplied.SetActive(false);
		adsWatch.SetActive(false);
		switch (productType) {
		case ProductType.Food:
		case ProductType.Cloth:
        case ProductType.Background:
                if (SaveManager.IsProductBought(productType, prod.name))
			{
					bool applied;
					// A background counts as applied when it is the selected one, and clothing
					// when it fills its slot; food is never applied, so owned food always shows
					// the apply button.
					if (productType == ProductType.Background)
					{
						applied = SaveManager.SelectedBackground == prod.name;
					}
					else {
						if (productType == ProductType.Cloth)
						{
							applied = SaveManager.GetAppliedCloth(prod.clothType) == prod.name;
						}
						else
						{
							applied = false;
						}
					}
					buttonApply.SetActive(!applied);
					buttonApplied.SetActive(applied);
			}
			else
			{
				// Unowned items check the level lock first, then an ad unlock if a video is
				// loaded, and otherwise show the buy button.
				if (prod.level > MainController.GetLevel)
				{
					buttonLevelLock.SetActive(true);
					levelNeededText.text = "УРОВЕНЬ " + prod.level;
				}
				else if (prod.forAds && AdsManager.Instance != null && AdsManager.Instance.videoReady)
				{
					adsWatch.SetActive(true);
				}
				else
				{
					buttonBuy.SetActive(true);
				}
			}
                if (productType == ProductType.Food)
                {
                    countObject.SetActive(true);
                    int kok = SaveManager.GetFoodItemCount(prod.name);
                    // Food shows its stock; for example, 3 gives "x3" and none gives "0".
                    countText.text = kok > 0 ? "x" + kok : "0";
                }
			break;
		default:
			break;
		}
	}

	public virtual void _Buy_()
	{
		BuyManager.Instance.BuyProduct(prod);
		UpdateButtons ();
	}

	public void GetFreeProduct()
	{
        // Food is granted as one more unit in stock; other types are marked as owned.
        if (prod.type == ProductType.Food)
            SaveManager.AddFoodItem(prod.name, 1);
        else
            SaveManager.BuyProduct(productType, prod.name);
        Windows.GetWindow<WindowDialog> ().OpenInfo ("Добавлен продукт: "+prod.name, null);
		UpdateButtons();
	}

	public virtual void _Apply_()
	{
		if (productType == ProductType.Cloth) {
			SaveManager.ApplyCloth(prod.clothType, prod.name);
			Windows.GetWindow<WindowShop> ().UpdateClothes();
		}
		if (productType == ProductType.Background)
		{
			SaveManager.SelectedBackground = prod.name;
			Windows.GetWindow<WindowShop>().UpdateBackground();
		}
		UpdateButtons ();
	}

	public virtual void _Unapply_()
	{
		if (productType == ProductType.Cloth) {
			// Removing writes an empty name to the cloth slot or the background selection.
			SaveManager.ApplyCloth(prod.clothType, string.Empty);
				Windows.GetWindow<WindowShop>().UpdateClothes();
			}
		if (productType == ProductType.Background)
		{
			SaveManager.SelectedBackground = string.Empty;
			Windows.GetWindow<WindowShop>().UpdateBackground();
		}
		UpdateButtons ();
	}

	public virtual void _LevelLock_()
	{
		Windows.GetWindow<WindowDialog>().OpenInfo("Нужно достигнуть " + prod.level + " уровня", null);
	}

	public virtual void _ShowAds_()
	{
		// The sale is logged as byAds before the video plays, so it is recorded whether or not the
		// reward callback runs.
		string eventName = "Sale";
		Dictionary<string, object> saleParams = new Dictionary<string, object>();
		saleParams.Add("category", productType.ToString());
		saleParams.Add("name", prod.name);
		saleParams.Add("byAds", "true");
		Analytics.CustomEvent(eventName, saleParams);
		AdsManager.Instance.ShowUnityAdsVideo(GetFreeProduct, false);
	}
}
