/*
 * Gives each component type T a single instance, taken from the scene GameObject named
 * "UnitySingletonObj". The object is looked up once and kept in a static field. Each T's component
 * is cached on first access, and fetched again only if the cached reference compares equal to
 * null, as a destroyed Unity object does.
 */
using UnityEngine;

public class UnitySingleton<T>: MonoBehaviour where T : Component
{
    private static GameObject unitySingletonObj ;

    protected static T instance;
    public static T Instance {
        get {
            if(instance == null) {
                if(unitySingletonObj == null) {
                    unitySingletonObj = GameObject.Find("UnitySingletonObj") ;
                }
                instance = unitySingletonObj.GetComponent<T>();
            }

            return instance;
        }
    }
    protected UnitySingleton() { }
}
