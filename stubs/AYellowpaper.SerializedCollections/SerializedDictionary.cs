// Stand-in for AYellowpaper.SerializedCollections.SerializedDictionary<TKey, TValue>: a Dictionary that Unity's
// inspector can show and save. Here a plain Dictionary (Instantiate copies it like any dictionary field).
using System;
using System.Collections.Generic;

namespace AYellowpaper.SerializedCollections
{
    [Serializable]
    public class SerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializedDictionary() { }
        public SerializedDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }
    }
}
