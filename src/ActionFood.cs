/*
 * Scatters the player's owned candies over a plate and plays the bear's feeding sounds. OnEnable
 * speaks a clip, builds the candies, calls SetBearT, then totals the owned counts of every food
 * product and offers to open the shop when the total is zero. InstantiateFood makes a fresh
 * "CandyPlace" container and, for each owned unit, keeps drawing random points until one falls
 * inside the plate's bounds before spawning the product's prefab there. UpdateFood rebuilds the
 * container, and OnDisable resets the bear's position and destroys it. The sound helpers each pick
 * a random clip from their array.
 */
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;

public class ActionFood : MonoBehaviour {
    [Header("References")]
    public GameObject[] foodObjects;

    public AudioClip[] clips;
    public AudioClip[] hrrs;
    public AudioClip[] stopSounds;
    public PolygonCollider2D plateCollider;

    public Transform bearObject;
    public GameObject candyPlace;

    void OnEnable()
    {
        // Needs at least two clips, since index 1 is read directly.
        SoundManager.Instance.Say(clips[1]);
        InstantiateFood();
        MainController.Instance.SetBearT(Vector3.down, Vector3.one);

        int availFood;
        availFood = 0;

        Product[] foodProducts;
        foodProducts = Windows.GetWindow<WindowShop>().Products(ProductType.Food);

        for (int i = 0; i < foodProducts.Length; i++)
        {
            availFood += SaveManager.GetFoodItemCount(foodProducts[i].name);
        }

        if(availFood == 0)
        {
            Windows.GetWindow<WindowDialog>().OpenQuestion("В наличии нет конфет. Их можно купить в магазине за монеты. Перейти в магазин?", ()=> {

                Windows.GetWindow<WindowGameplay>()._OpenShop_();
            });
        }

    }

    void OnDisable()
    {
        // Both references must still exist, so nothing is touched if the container or bear is
        // already gone.
        if(bearObject != null && candyPlace != null)
        {
            bearObject.position = Vector3.zero;
            Destroy(candyPlace);
        }
    }

    public void UpdateFood()
    {
        if(candyPlace != null)
        {
            // Destroy takes effect at the end of the frame, so the old and new containers briefly
            // exist together.
            Destroy(candyPlace);
        }

        InstantiateFood();
    }

    void InstantiateFood()
    {
        candyPlace = new GameObject();
        candyPlace.name = "CandyPlace";

        float xMin, xMax;
        float yMin, yMax;

        // These bounds are divided by 10000 below, giving x in -2.5..2.5 and y in -4..-0.8 world
        // units.
        xMin = -25000;
        xMax = 25000;

        yMin = -40000;
        yMax = -8000;

        Product[] foodProducts;
        foodProducts = Windows.GetWindow<WindowShop>().Products(ProductType.Food);

        for (int i = 0; i < foodProducts.Length; i++)
        {
            int count = SaveManager.GetFoodItemCount(foodProducts[i].name);

            for (int j = 0; j < count; j++)
            {
                bool done = false;

                // Rejection sampling: a point is redrawn until it lies inside the plate's
                // axis-aligned bounds, so those bounds must overlap the sampling rectangle for the
                // loop to end.
                while (!done)
                {
                    Vector3 candyPos = Vector3.zero;

                    float x = UnityEngine.Random.Range(xMin, xMax) / 10000;
                    float y = UnityEngine.Random.Range(yMin, yMax) / 10000;

                    // Using the plate's own z keeps the depth axis of the bounds test satisfied.
                    candyPos = new Vector3(x, y, plateCollider.transform.position.z);

                    if (plateCollider.bounds.Contains(candyPos))
                    {
                        float zSortDelta;
                        // The integer range gives -20000..-10999, so zSortDelta is -2.0..-1.1 and
                        // the final z after subtracting 0.5 is -2.5..-1.6; for example -15000
                        // gives -1.5, then -2.0.
                        zSortDelta = UnityEngine.Random.Range((int)-20000, (int)-11000) / 10000f;

                        GameObject candy = Instantiate(foodProducts[i].obj, new Vector3(x, y, zSortDelta - 0.5f), Quaternion.identity);
                        candy.transform.parent = candyPlace.transform;
                        // The prefab must carry a FoodObject component, which receives the
                        // product's points and name.
                        candy.GetComponent<FoodObject>().points = foodProducts[i].levelPoints;
                        candy.GetComponent<FoodObject>().candyName = foodProducts[i].name;
                        done = true;
                    }
                }
            }
        }

    }

    public void SaySomething()
    {
        // Runs PlayRandom by name after half a second.
        Invoke("PlayRandom", 0.5f);
    }

    public void PlayRandom()
    {
        SoundManager.Instance.Say(clips[Random.Range(0, clips.Length)]);
    }

    public void PlayHrr()
    {
        SoundManager.Instance.PlayClip(hrrs[Random.Range(0, hrrs.Length)], 1f, 1f);
    }

    public void PlayDont()
    {
        SoundManager.Instance.Say(stopSounds[Random.Range(0, stopSounds.Length)]);
    }
}
