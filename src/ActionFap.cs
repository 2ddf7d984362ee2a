/*
 * Lets the player drag the bear's pupils toward the pointer and offers a photo-share prompt, while
 * swapping which UI is shown. OnEnable hides the button, shows the touch zones and calls SetBearT;
 * OnDisable reverses the two UI switches. Update tracks one press at a time: a press above world y
 * -2.5 arms looking, holding moves the pupils, and release centres them again.
 */
using Holoville.HOTween;
using UnityEngine;

public class ActionFap : MonoBehaviour {
    public Transform eyesBlack;
    /// <summary>
    /// Set only by a press that lands above world y -2.5 and cleared on release, so a drag that
    /// starts low never moves the pupils.
    /// </summary>
    private bool allowLook;

    public Transform bearObject;
    public GameObject TouchZones;

    public GameObject button;
    public GameObject raycastBlocker;
    public GameObject upButtons;

    public AudioClip cameraShot;

    public GameObject flashlight;

    void OnEnable()
    {
        button.SetActive(false);

        TouchZones.SetActive(true);

        if(MainController.Instance != null)
        {
            MainController.Instance.SetBearT(Vector3.down, Vector3.one);
        }

        
    }

    void OnDisable()
    {
        // Skips the restore when either reference has already been destroyed.
        if(button != null && TouchZones != null)
        {
            button.SetActive(true);          

            TouchZones.SetActive(false);
        }
    }

    public void _ShareButton_()
    {
        Windows.GetWindow<WindowDialog>().OpenQuestion("Сфотографировать Валерку и поделится изображением с друзьями?", () =>
        {
            FindObjectOfType<NativeShare>().StartShare();
        });
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The z of 10 is the distance in front of the camera at which the screen point is
            // converted.
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));

            if(worldPoint.y > -2.5f)
            {
                allowLook = true;
            }
        }

        if(Input.GetMouseButton(0) && allowLook)
        {
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));

            float x = worldPoint.x - eyesBlack.position.x;
            float y = worldPoint.y - eyesBlack.position.y;

            // Normalizing fixes the pupil offset at 0.13 whatever the pointer distance: a pointer
            // at (3, 4) from the pupils gives (0.6, 0.8) * 0.13 = (0.078, 0.104).
            Vector3 dir = new Vector3(x, y, 0).normalized;

            eyesBlack.localPosition = dir * 0.13f;
        }

        if (Input.GetMouseButtonUp(0))
        {
            eyesBlack.localPosition = Vector3.zero;
            allowLook = false;
        }
    }
}
