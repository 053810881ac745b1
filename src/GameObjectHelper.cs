 /*
  * Extension lookups over the Unity hierarchy: the nearest component upward, a named component
  * downward, and components sorted by object name, plus a formatted print.
  */
 using System; 
using UnityEngine; 

public static class GameObjectHelper 
{ 
    public static T GetParentComponent<T>(this GameObject obj) where T : Component 
    { 
        // Starts at the object itself, so its own component wins over any ancestor's. Returns null
        // when nothing up to the root has one.
        Transform parent = obj.transform; 
        while (parent != null) { 
            T comp = (T)parent.GetComponent(typeof(T)); 
            if (comp != null) { 
                return comp; 
            } 
            parent = parent.parent; 
        } 
        return null; 
    } 

    public static T FindChildren<T>(this GameObject obj, string name) where T : Component 
    { 
        // Searches the object and its descendants. When names repeat, the first match in
        // GetComponentsInChildren order wins.
        foreach (T t in obj.GetComponentsInChildren<T>()) { 
            if (t.gameObject.name == name) { 
                return t; 
            } 
        } 
        return null; 
    } 

    public static T GetParentComponent<T>(this Component comp) where T : Component 
    { 
        if (comp != null) return comp.gameObject.GetParentComponent<T>(); 
        return null; 
    } 

    public static void WriteLine(this MonoBehaviour behav, string template, params object[] args) 
    { 
        MonoBehaviour.print(String.Format(template, args)); 
    } 

    public static T[] GetOrderedComponents<T>(this Component parent) where T : Component 
    { 
        T[] components = parent.GetComponentsInChildren<T>(); 
        string[] names = new string[components.Length]; 
        for (int i = 0; i < components.Length; i++) { 
            names[i] = components[i].gameObject.name; 
        } 
        // Sorts the components by their object names with the default string comparer, so "Item10"
        // comes before "Item2".
        Array.Sort(names, components); 
        return components; 
    } 
} 
