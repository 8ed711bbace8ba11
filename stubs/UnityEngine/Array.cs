// Part of the engine stand-in: UnityScript's dynamic Array, as the converted scripts use it.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    [System.Serializable]
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();

        public Array() { }
        public Array(params object[] items) { if (items != null) this.items.AddRange(items); }

        public int length { get { return items.Count; } }

        // Setting past the end grows the array (as in UnityScript).
        public object this[int index]
        {
            get { return items[index]; }
            set { while (items.Count <= index) items.Add(null); items[index] = value; }
        }

        public void Add(object value) { items.Add(value); }
        public int Push(object value) { items.Add(value); return items.Count; }
        public void RemoveAt(int index) { items.RemoveAt(index); }
        public void Clear() { items.Clear(); }

        public IEnumerator GetEnumerator() { return items.ToArray().GetEnumerator(); }
    }
}
