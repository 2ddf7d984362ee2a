/*
 * Spawns a fish prefab every one to four seconds at a random height on either side edge and at one
 * of two depths, with a random sprite.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class FishSpawner : MonoBehaviour {
    float delay;
    public GameObject prefab;
    public Sprite[] sprites;
    public float minY;
    public float maxY;
    public float X;
    public float zBack;
    public float zFor;

    void Start() {
        StartCoroutine(Spawn());
    }

    IEnumerator Spawn() {
        while(true) {
            float randomY = UnityEngine.Random.Range(minY * 1000, maxY * 1000) / 1000;
            // Mathf.Sign returns 1 for zero, so of the 2000 integers from -1000 to 999 exactly
            // half give +X and half give -X; the same split picks zBack or zFor below.
            float randomX = Mathf.Sign(UnityEngine.Random.Range(-1000, 1000)) * X;
            float randomZ = Mathf.Sign(UnityEngine.Random.Range(-1000, 1000)) > 0 ? zBack : zFor;
            var newFish = Instantiate(prefab, new Vector3(randomX, randomY, randomZ), Quaternion.identity);
            newFish.GetComponent<SpriteRenderer>().sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
            delay = UnityEngine.Random.Range(1000, 4000) / 1000f;

            yield return new WaitForSeconds(delay);


        }
    }
}
