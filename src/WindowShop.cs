/*
 * Shop window that holds one ProductShop page per ProductType and shows in the scene what
 * SaveManager records as selected. Page and Products find a page by its productsType.
 * UpdateClothes and UpdateBackground show only the scene objects whose product name matches the
 * saved selection and refresh that page's buttons, and AfterBuy calls them after a purchase.
 * _ChangePage_ casts the page index straight to ProductType, so productPages and categoriesImages
 * must follow the enum order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// The order sets the page indices: Food 0, Cloth 1, Coins 2, Background 3. _ChangePage_ and
/// WindowGameplay's coins button rely on it.
/// </summary>
public enum ProductType { Food,Cloth,Coins, Background }
/// <summary>
/// SaveManager keeps one applied cloth per ClothType, and UpdateClothes compares each cloth against
/// it.
/// </summary>
public enum ClothType { Hat,Face,Neck,Body,DownBody,Tatoo ,Breast,Color}

public class WindowShop : GUIWindow
{
    [Header("References")]
    public ProductShop[] productPages;
    public Image[] categoriesImages;
    public Text coinsCount;

    [Header("Properties")]
    public Color[] categoriesColors;

    ProductType currentType;

    /// <summary>
    /// Returns the first page of that type, or null if there is none.
    /// </summary>
    public ProductShop Page(ProductType type)
    {
        return productPages.FirstOrDefault((page) => {

            return page.productsType == type;
        });
    }

    /// <summary>
    /// When no page has that type, FirstOrDefault gives null and reading .products throws a
    /// NullReferenceException.
    /// </summary>
    public Product[] Products(ProductType type)
    {
        return productPages.FirstOrDefault((page) =>
        {

            return page.productsType == type;
        }).products;
    }

    public void UpdateCoinsCount()
    {
        coinsCount.text = SaveManager.coinsCount.ToString();
    }

    /// <summary>
    /// Opens the Food page and highlights its category when the window is created.
    /// </summary>
    void Awake()
    {
        _ChangePage_(0);
    }

    public void AfterBuy(ProductType type)
    {
        MainController.Instance.UpdateCoinsCount();

        if (type == ProductType.Cloth)
        {
            UpdateClothes();
        }

        if (type == ProductType.Background)
        {
            UpdateBackground();
        }
    }

    public void UpdateBackground()
    {
        foreach(Product background in Products(ProductType.Background))
        {
            background.obj.SetActive(SaveManager.SelectedBackground == background.name);
        }

        Page(ProductType.Background).UpdateButtons();

        // The background named Кладбище sets the face to Wow2; any other selection uses Smile1.
        EmotionType eyesCloseEmo = SaveManager.SelectedBackground == "Кладбище"?EmotionType.Wow2:EmotionType.Smile1;

        FindObjectOfType<EmotionController>().SetEmotion(eyesCloseEmo);
    }

    public void UpdateClothes()
    {
        foreach (Product cloth in Products(ProductType.Cloth))
        {
            // A cloth object stays active only while its name is the applied cloth for its
            // clothType.
            cloth.obj.SetActive(SaveManager.GetAppliedCloth(cloth.clothType) == cloth.name);
        }

        Page(ProductType.Cloth).UpdateButtons();

    }

    public void _ChangePage_(int page)
    {
        currentType = (ProductType)page;

        // Only the page whose array index equals the chosen type stays active. For example, page 2
        // shows the Coins page and gives the third category image categoriesColors[2], while the
        // others turn white.
        for (int a = 0; a < productPages.Length; a++) { productPages[a].gameObject.SetActive(a == (int)currentType); }

        // The loop runs over categoriesColors, so categoriesImages needs at least as many entries.
        for (int a = 0; a < categoriesColors.Length; a++) { categoriesImages[a].color = (page == a)? categoriesColors[a] : Color.white; }
    }

    public void _BackToGameplay_()
    {
        Windows.GetWindow<WindowGameplay>().Open();
        Close();

        // Coming back during the Food action refreshes the food through ActionFood so it matches
        // any purchase.
        if (MainController.Instance.CurrentAction == ActionType.Food)
        {
            FindObjectOfType<ActionFood>().UpdateFood();
        }

        if (MainController.Instance.CurrentAction == ActionType.Fap)
        {
            MainController.Instance.SetBearT(Vector3.down, Vector3.one);
        }
    }
}
