/*
 * Each T keeps one static instance, set in Awake, so the object whose Awake runs last wins.
 */
using UnityEngine;
public class Singleton<T> : MonoBehaviour where T : Component {
    static T instance;

    public static bool IsCreato {
        get {
            return instance;
        }
    }

    public static T Instance {
        get {
            return instance;
        }
    }

    public virtual void Awake() {
        instance = this as T;
    }
}
