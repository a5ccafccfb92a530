/*
 * Maps an outer key to an inner dictionary, giving a two-level lookup. Reading the indexer creates
 * a missing inner dictionary, while the two-key ContainsKey checks without adding anything.
 */
using System.Collections.Generic;


public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{        
    /// <summary>
    /// Hides the base indexer and has only a getter, so it applies only when the variable's static
    /// type is this class.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!base.ContainsKey(key))
            {
                // the inner dictionary doesn't exist, so create it
                base.Add(key, new Dictionary<T2, T3>());
            }

            Dictionary<T2, T3> ret;
            base.TryGetValue(key, out ret);
            return ret;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> d;
        // TryGetValue leaves d null when key1 is absent.
        base.TryGetValue(key1, out d);
        if (d == null)
        {
            return false;
        }
        return d.ContainsKey(key2);
    }
}
