// Stand-in for UnityEngine.Object: a destroyed object compares equal to null; Destroy, Instantiate and the finders work on the host's world.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        /// <summary>
        /// The stored name can still be read after Destroy, whereas Unity throws when a destroyed
        /// object's name is read.
        /// </summary>
        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other)
        {
            if (other == null)
                return destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                World.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object => World.Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => World.Clone(original, parent);

        public static T FindObjectOfType<T>() where T : Object => World.Find<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => World.Find<T>().ToArray();
    }
}
