using UnityEngine;

namespace DorveBex.Kekos.CharacterEditorScene.Customization {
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

        private static AppearanceDatabaseSC dummy_instance;
        public static AppearanceDatabaseSC Instance {
            get {
                // The loaded asset is cached; Resources.Load runs again only if nothing has been
                // cached yet.
                if (dummy_instance) {
                    return dummy_instance;
                }
                dummy_instance = Resources.Load<AppearanceDatabaseSC>("AppearanceDatabase");
                return dummy_instance;
            }
        }
    }
}
