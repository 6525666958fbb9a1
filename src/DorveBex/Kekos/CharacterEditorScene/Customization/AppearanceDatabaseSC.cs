/*
 * Holds the character appearance databases (body parts, hair, caps, glasses, eyes, skin, eyebrows)
 * as one Unity asset that code reaches through the static Instance property.
 */
using UnityEngine;

namespace DorveBex.Kekos.CharacterEditorScene.Customization {
    /// <summary>
    /// The default file name matches the name Instance loads, so the asset must keep it and sit in
    /// a Resources folder.
    /// </summary>
    [CreateAssetMenu(menuName = "AppearanceDatabase", fileName = "AppearanceDatabase")]
    public class AppearanceDatabaseSC : ScriptableObject {
        public PartDatabase torsoDatabase, legsDatabase, feetDatabase, handsDatabase, fullTorsoDatabase, torsoPropDatabase;
        [Header("HEAD AND SKIN DATABASES")]
        public PartObjectDatabase hairDatabase;
        public PartObjectDatabase capDatabase;
        public PartObjectDatabase glassesDatabase;
        public EyesDatabase eyesDatabase;
        public SkinDatabase skinDatabase;
        public PartDatabase eyebrowsDatabase;

        private static AppearanceDatabaseSC instance;
        public static AppearanceDatabaseSC Instance {
            get {
                // The loaded asset is cached; Resources.Load runs again only if nothing has been
                // cached yet.
                if (instance) {
                    return instance;
                }
                // Resources.Load returns null if no such asset exists, so Instance stays null and
                // the next access tries to load it again.
                instance = Resources.Load<AppearanceDatabaseSC>("AppearanceDatabase");
                return instance;
            }
        }
    }
}
