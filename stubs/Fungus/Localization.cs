// Replacement of the Fungus localisation tool's Localization component: it only keeps the active
// language that the game sets.
using UnityEngine;

namespace Fungus
{
    public class Localization : MonoBehaviour
    {
        // The language code last set, such as "KR", "JP" or "EN"; null until one is set.
        public string ActiveLanguage { get; private set; }

        // No scene text is drawn here, so forceUpdateSceneText changes nothing.
        public void SetActiveLanguage(string languageName, bool forceUpdateSceneText = false)
        {
            ActiveLanguage = languageName;
        }
    }
}
