/*
 * An asset holding an ordered array of missions, created from the editor menu.
 */
using UnityEngine;

namespace App.Models
{
    [CreateAssetMenu(fileName = "NewMissionBundle", menuName = "Dunkz/New Mission Bundle")]
    public class MissionBundle : ScriptableObject
    {
        public Mission[] missions;
    }
}
