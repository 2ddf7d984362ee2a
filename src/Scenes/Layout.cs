/*
 * Builds scenes in code and registers each builder with Engine under the name LoadScene receives.
 * Each helper creates one GameObject under a parent at a local position, adds one component and
 * returns it, so that calls nest inline and their results go straight into the fields the game
 * scripts read. Buttons receive a persistent listener and are renamed after the method they call,
 * which is the name the text player's click command uses. Prefabs pass through Engine.Prefab
 * before their components are added. The loading scene is only a camera plus a LoadingManager
 * holding a canvas and its progress label.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes and prefabs, built with the engine's API where the editor kept scene files.
/// Objects are named after the fields that hold them, buttons after the method they call.
/// Art and sounds are blank placeholders named after what they show or play.
/// </summary>
public static partial class Layout {
    public static void Register() {
        // Must run before Engine.LoadScene asks for either name. Player.Start calls it after
        // Engine.Reset.
        Engine.scenes["Loading"] = BuildLoading;
        Engine.scenes["Main"] = BuildMain;
    }

    static void BuildLoading() {
        Camera();
        var manager = new GameObject("LoadingManager").AddComponent<LoadingManager>();
        manager.loadingCanvas = Ui("loadingCanvas", manager.transform);
        manager.process = Label("process", manager.loadingCanvas.transform);
    }

    static void Camera() {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // The camera sits at z = -10, so everything built here, from the backgrounds at z 10 to
        // overlays at z -5, lies in front of it.
        camera.transform.position = new Vector3(0, 0, -10);
    }

    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0) {
        var go = new GameObject(name);
        // Passing false keeps x, y and z as local coordinates. A null parent puts the object at
        // the scene root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Hidden(GameObject go) {
        // Returns the same object, so a creation call can be wrapped in place.
        go.SetActive(false);
        return go;
    }

    static Sprite Art(string name) {
        return new Sprite { name = name };
    }

    static Sprite[] Arts(string name, int count) {
        // Numbering starts at 1: Arts("fish", 3) gives fish1, fish2 and fish3.
        return Enumerable.Range(1, count).Select(i => Art(name + i)).ToArray();
    }

    static AudioClip Clip(string name) {
        // Every clip is given a length of 1.
        return new AudioClip { name = name, length = 1 };
    }

    static AudioClip[] Clips(string name, int count) {
        return Enumerable.Range(1, count).Select(i => Clip(name + i)).ToArray();
    }

    static SpriteRenderer Picture(string name, Transform parent, float x = 0, float y = 0, float z = 0) {
        var renderer = Obj(name, parent, x, y, z).AddComponent<SpriteRenderer>();
        renderer.sprite = Art(name);
        return renderer;
    }

    static T Collider<T>(GameObject go, float width, float height, string tag = null) where T : Collider2D {
        // Reads width and height according to the shape. A box gets both. A circle gets radius
        // width / 2 and ignores height, so 0.8 gives 0.4. A polygon gets only two points, its two
        // opposite corners. The tag is set only when one is passed.
        var collider = go.AddComponent<T>();
        if (collider is BoxCollider2D box) box.size = new Vector2(width, height);
        if (collider is CircleCollider2D circle) circle.radius = width / 2;
        if (collider is PolygonCollider2D polygon) polygon.points = new[] { new Vector2(-width / 2, -height / 2), new Vector2(width / 2, height / 2) };
        if (tag != null) go.tag = tag;
        return collider;
    }

    static AudioSource Audio(GameObject go, string clip = null) {
        var source = go.AddComponent<AudioSource>();
        // With no clip name, the source is left empty.
        source.clip = clip == null ? null : Clip(clip);
        return source;
    }

    static GameObject Ui(string name, Transform parent) {
        // Creating the object with a RectTransform component gives UI elements a RectTransform
        // instead of a plain Transform.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "") {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Icon(string name, Transform parent, bool filled = false) {
        var image = Ui(name, parent).AddComponent<Image>();
        image.sprite = Art(name);
        image.type = filled ? Image.Type.Filled : Image.Type.Simple;
        return image;
    }

    static SuperButton Wire(SuperButton button, Delegate call, object[] args) {
        // The persistent listener is what fills onClick.CallNames, and that name becomes the
        // object name below. buttonEvents is replaced by a fresh, empty event.
        button.onClick.AddPersistentListener(call, args);
        button.buttonEvents = new UnityEngine.UI.Button.ButtonClickedEvent();
        button.name = button.onClick.CallNames.First();
        return button;
    }

    static SuperButton Button(Transform parent, Action call) {
        return Wire(Ui("button", parent).AddComponent<SuperButton>(), call, new object[0]);
    }

    static SuperButton Button(Transform parent, Action<int> call, int arg) {
        return Wire(Ui("button", parent).AddComponent<SuperButton>(), call, new object[] { arg });
    }

    static GameObject Prefab(string name, Action<GameObject> build, params Type[] types) {
        // Engine.Prefab receives the bare object before build adds its children and components.
        // Extra types, such as RectTransform, are added at creation.
        var go = Engine.Prefab(new GameObject(name, types));
        build(go);
        return go;
    }

    static Product[] LoadProducts() {
        // Products come from the "products" text resource through JsonHelper. Each call returns
        // new Product objects.
        return JsonHelper.FromJson<Product>(((TextAsset)Resources.Load("products")).text);
    }

    static GameObject CoinPrefab() {
        return Prefab("coin", go => {
            var coin = go.AddComponent<CoinPlus>();
            coin.sprite1 = go.AddComponent<SpriteRenderer>();
            coin.txt = Obj("coinText", go.transform, 0, 0, -0.1f).AddComponent<TextMesh>();
            // The shadow is a child of the text, offset 0.05 right and down and 0.05 behind it.
            // Both show the same "+10".
            coin.txtShadow = Obj("coinShadow", coin.txt.transform, 0.05f, -0.05f, 0.05f).AddComponent<TextMesh>();
            coin.sprite2 = Picture("coinShade", go.transform);
            coin.txt.text = coin.txtShadow.text = "+10";
        });
    }

    static GameObject CandyPrefab() {
        return Prefab("candy", go => {
            go.AddComponent<SpriteRenderer>();
            Collider<BoxCollider2D>(go, 0.6f, 0.6f);
            go.AddComponent<FoodObject>().sprites = Arts("candy", 3);
        });
    }

    static GameObject ApplePrefab() {
        return Prefab("apple", go => {
            go.transform.position = new Vector3(0, 1.6f, -0.1f);
            go.AddComponent<SpriteRenderer>().sprite = Art("apple");
            Collider<CircleCollider2D>(go, 0.8f, 0.8f);
            for (int i = 0; i < 3; i++) {
                // For i = 0, 1, 2 the pieces sit at x -1, 0, 1 and y -0.2, 0, 0.2. They start with
                // their renderers off and kinematic bodies.
                var piece = Picture("applePiece" + i, go.transform, i - 1, 0.2f * i - 0.2f);
                piece.enabled = false;
                piece.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            }
        });
    }

    static GameObject Scripted<T>(string name, Sprite[] sprites = null) where T : MonoBehaviour {
        return Prefab(name, go => {
            go.AddComponent<SpriteRenderer>().sprite = Art(name);
            var script = go.AddComponent<T>();
            // Only Spinner and Fish get extras: a Spinner gets the sprites and a circle collider
            // tagged "spinner", and a Fish gets speed 1 and a box collider. Any other script gets
            // just the sprite named after the prefab.
            if (script is Spinner spinner) {
                spinner.sprites = sprites;
                Collider<CircleCollider2D>(go, 0.6f, 0.6f, "spinner");
            }
            if (script is Fish fish) {
                fish.speed = 1;
                Collider<BoxCollider2D>(go, 0.8f, 0.5f);
            }
        });
    }

    static GameObject ProductPrefab() {
        return Prefab("productPrefab", go => {
            // Every product card starts with a blank Product. The mask and the count group start
            // hidden, and the price and level labels are children of their buttons.
            var product = go.AddComponent<ProductObject>();
            product.prod = new Product();
            product.productIcon = Icon("productIcon", go.transform);
            product.mask = Icon("mask", go.transform);
            product.mask.enabled = false;
            product.productNameText = Label("productNameText", go.transform);
            product.appliedText = Label("appliedText", go.transform);
            product.timerText = Label("timerText", go.transform);
            product.buttonBuy = Button(go.transform, product._Buy_).gameObject;
            product.priceText = Label("priceText", product.buttonBuy.transform);
            product.buttonLevelLock = Button(go.transform, product._LevelLock_).gameObject;
            product.levelNeededText = Label("levelNeededText", product.buttonLevelLock.transform);
            product.buttonApply = Button(go.transform, product._Apply_).gameObject;
            product.buttonApplied = Button(go.transform, product._Unapply_).gameObject;
            product.adsWatch = Button(go.transform, product._ShowAds_).gameObject;
            product.countObject = Hidden(Ui("countObject", go.transform));
            product.countText = Label("countText", product.countObject.transform);
        }, typeof(RectTransform));
    }
}
