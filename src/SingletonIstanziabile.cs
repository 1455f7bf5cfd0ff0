/*
 * Awake stores this cast to T in a static per T, and IsCreato uses Unity's object-to-bool test on
 * it.
 */
using UnityEngine;
public class SingletonIstanziabile<T> : MonoBehaviour where T : Component {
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
