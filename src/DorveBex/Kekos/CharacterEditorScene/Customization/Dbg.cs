using System.Collections;
using UnityEngine;

namespace DorveBex.Kekos.CharacterEditorScene.Customization
{
    public static class Dbg
    {
        /// <summary>
        /// Logs each entry on its own line.
        /// </summary>
        public static void Print(IEnumerable entries)
        {
            foreach (var entry in entries)
            {
                Debug.Log(entry);
            }
        }
    }
}
