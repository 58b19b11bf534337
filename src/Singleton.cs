/*
 * Creates T with its parameterless constructor the first time Instance is read and returns that
 * same object afterwards.
 */
using UnityEngine;

public class Singleton<T> where T : new()
{
    protected static T instance;
    public static T Instance {
        get {
            if(instance == null) {
                instance = new T();
            }

            return instance;
        }
    }

    protected Singleton() { }
}
