/*
 * Holds an inspector list of id-to-AudioClip pairs and looks a clip up by id.
 */
using UnityEngine;
using System.Linq;

namespace TeltaVio.Storage
{
    [CreateAssetMenu(fileName = "TeltaVio/Storage/SoundBundle")]
    public class SoundBundle : ScriptableObject {
        [System.Serializable]
        public struct Reference {
            public string id;
            public AudioClip clip;
        }

        public Reference[] clipRefs;

        public Reference GetAudioClipReference (string id) {
            Reference r = new Reference();

            try {
                // First throws when no entry matches. The catch logs an error and returns a
                // default Reference, with a null id and clip.
                return clipRefs.First(rf => rf.id == id);
            } catch {
                Debug.LogError("AudioClip with id \"" + id + "\" doesn't exist.");
            }

            return r;
        }

    }
}
