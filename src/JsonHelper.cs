/*
 * JsonUtility cannot handle a top-level array, so arrays are wrapped in an object under an Items
 * field; FromJson expects JSON shaped like {"Items":[...]}.
 */
using UnityEngine;

public static class JsonHelper {
    public static T[] FromJson<T>(string json) {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array) {
        Wrapper<T> wrapper = new Wrapper<T> {
            Items = array
        };
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint) {
        Wrapper<T> wrapper = new Wrapper<T> {
            Items = array
        };
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    /// <summary>
    /// JsonUtility needs Serializable to write the wrapper's field.
    /// </summary>
    [System.Serializable]
    private class Wrapper<T> {
        public T[] Items;
    }
}
