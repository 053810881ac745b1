 /*
  * Global event bus keyed by event name. Listeners are combined into one multicast delegate per
  * name, added and removed under a lock, and invoked by name. The generic form is a separate class
  * per type argument, so Messenger<int> and Messenger<string> keep separate tables.
  */
 using System; 
using System.Collections.Generic; 

static public class Messenger 
{ 
    private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>(); 

    public static void AddListener(string eventType, Action handler) 
    { 
        lock (eventTable) 
        { 
            if (!eventTable.ContainsKey(eventType)) { 
                // The null placeholder lets the next line combine into an existing entry.
                eventTable.Add(eventType, null); 
            } 
            eventTable[eventType] = (Action)Delegate.Combine((Action)eventTable[eventType], handler); 
        } 
    } 

    public static void RemoveListener(string eventType, Action handler) 
    { 
        lock (eventTable) 
        { 
            if (eventTable.ContainsKey(eventType)) { 
                // Removes only the last matching registration, so a handler added twice stays
                // registered once. The entry is dropped when it becomes empty, so Invoke then
                // finds nothing.
                eventTable[eventType] = (Action)Delegate.Remove((Action)eventTable[eventType], handler); 
                if (eventTable[eventType] == null) { 
                    eventTable.Remove(eventType); 
                } 
            } 
        } 
    } 

    public static void Invoke(string eventType) 
    { 
        Delegate arg; 
        // An unknown name does nothing. The delegate read here is immutable, so listeners added or
        // removed by a handler take effect from the next Invoke.
        if (eventTable.TryGetValue(eventType, out arg)) { 
            Action handler = (Action)arg; 
            if (handler != null) { 
                handler(); 
            } 
        } 
    } 
} 

static public class Messenger<T> 
{ 
    private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>(); 

    public static void AddListener(string eventType, Action<T> handler) 
    { 
        lock (eventTable) 
        { 
            if (!eventTable.ContainsKey(eventType)) { 
                eventTable.Add(eventType, null); 
            } 
            eventTable[eventType] = (Action<T>)Delegate.Combine((Action<T>)eventTable[eventType], handler); 
        } 
    } 

    public static void RemoveListener(string eventType, Action<T> handler) 
    { 
        lock (eventTable) 
        { 
            if (eventTable.ContainsKey(eventType)) { 
                eventTable[eventType] = (Action<T>)Delegate.Remove((Action<T>)eventTable[eventType], handler); 
                if (eventTable[eventType] == null) { 
                    eventTable.Remove(eventType); 
                } 
            } 
        } 
    } 

    /// <summary>
    /// Same as the non-generic Invoke, but passes arg1 to each listener.
    /// </summary>
    public static void Invoke(string eventType, T arg1) 
    { 
        Delegate arg; 
        if (eventTable.TryGetValue(eventType, out arg)) { 
            Action<T> handler = (Action<T>)arg; 
            if (handler != null) { 
                handler(arg1); 
            } 
        } 
    } 
} 
