/*
 * Loads the mission list from the "Bundles/Missions" resource and records which missions were
 * achieved in PlayerPrefs-backed storage, keyed by each mission's identifier. Awake has to run
 * before any lookup, because every accessor reads the bundle it loads.
 */
using App.Models;
using UnityEngine;

namespace App.Appendix
{
    public class MissionLoader : Singleton<MissionLoader>
    {
        private const string kPrefsAchievedMissionKeyFormat = "missions.{0}.achieved";

        private MissionBundle mBundle;

        private IDataStorage mStorage = new PlayerPrefsStorage();

        protected MissionLoader()
        {
        }

        public Mission[] AvailableMissions { get { return mBundle.missions; } }

        void Awake()
        {
            mBundle = Resources.Load("Bundles/Missions") as MissionBundle;
        }

        public Mission GetMission(int index)
        {
            // An out-of-range index, negative or at least the mission count, returns null instead
            // of throwing.
            if (index >= 0 && index < mBundle.missions.Length) {
                return mBundle.missions[index];
            }
            return null;
        }

        public int? GetIndex(Mission mission)
        {
            for (var i = 0; i < mBundle.missions.Length; i++) {
                if (mBundle.missions[i].Equals(mission)) {
                    // Returns a one-based position, unlike GetMission's zero-based index: the
                    // first mission gives 1. A mission not in the bundle gives null.
                    return i + 1;
                }
            }
            return null;
        }

        public void Achieve(Mission mission)
        {
            // The key has the form "missions.<identifier>.achieved", and the flag is saved
            // immediately.
            var key = string.Format(kPrefsAchievedMissionKeyFormat, mission.identifier);
            mStorage.SetBool(key, true);
            mStorage.Save();
        }

        public bool HasBeenAchieved(Mission mission)
        { 
            var key = string.Format(kPrefsAchievedMissionKeyFormat, mission.identifier);
            // Missions never achieved fall back to false.
            return mStorage.GetBool(key, false);
        }
    }
}
