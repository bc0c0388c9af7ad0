/*
 * An asset that holds id-to-sprite pairs, looked up by id.
 */
using UnityEngine;
using System.Linq;

[CreateAssetMenu(fileName = "SpriteBundle")]
public class SpriteBundle : ScriptableObject {
    [System.Serializable]
    public struct Reference {
        public string id;
        public Sprite sprite;
    }

    public Reference[] spriteRefs;

    public Reference GetSpriteReference (string id) {
        Reference r = new Reference();

        try {
            // First throws when no pair matches or spriteRefs is null; the catch logs it and the
            // empty Reference r, with a null id and sprite, is returned.
            return spriteRefs.First(rf => rf.id == id);
        } catch {
            Debug.LogError("Sprite with id \"" + id + "\" doesn't exist.");
        }

        return r;
    }

}
