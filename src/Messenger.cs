using System.Collections.Generic;

/// <summary>
/// Named messages between objects: Broadcast calls every listener added under that name, in the
/// order they were added; a name with no listener does nothing. A listener whose object has been
/// destroyed (as after a scene load) is dropped instead of called.
/// </summary>
public static class Messenger
{
    private static Dictionary<string, List<Callback>> listeners = new Dictionary<string, List<Callback>>();

    public static void AddListener(string eventType, Callback handler)
    {
        if (!listeners.ContainsKey(eventType))
        {
            listeners.Add(eventType, new List<Callback>());
        }
        listeners[eventType].Add(handler);
    }

    public static void Broadcast(string eventType)
    {
        List<Callback> list;
        if (!listeners.TryGetValue(eventType, out list))
        {
            return;
        }

        // Un oggetto Unity distrutto risulta uguale a null: il suo listener viene tolto.
        list.RemoveAll(delegate(Callback handler)
        {
            UnityEngine.Object owner = handler.Target as UnityEngine.Object;
            return handler.Target is UnityEngine.Object && owner == null;
        });

        // Si scorre una copia, così un listener può aggiungerne altri durante la chiamata.
        foreach (Callback handler in list.ToArray())
        {
            handler();
        }
    }
}
