/*
 * A mission asset, created from the editor menu, combining a goal, reward, time mode, environment
 * and constraints.
 */
using UnityEngine;

namespace App.Models
{
    [CreateAssetMenu(fileName = "NewMission", menuName = "Dunkz/New Mission")]
    public class Mission : ScriptableObject
    {
        #region Properties
        public string identifier;
        public Goal goal;
        public Reward reward;
        public TimeMode timeMode;
        public Environment environment;
        public Constraint[] constraints;
        public Color tintColor;

        public string instructionFormatKey; // Syntax: ("key", "threshold")

        // Localized
        public string LocalizedInstruction
        {
            get
            {
                // The localized format gets the threshold as {0}. For Global and EveryShoot it
                // also gets the time limit as {1}: threshold 10 and limit 30 fill those two slots
                // with 10 and 30. Any other type yields an empty string.
                string format = Localizer.String(instructionFormatKey);
                switch (timeMode.type)
                {
                    case TimeMode.Type.Timeless:
                        return string.Format(format, goal.threshold);

                    case TimeMode.Type.Global:
                        return string.Format(format, goal.threshold, timeMode.limit);

                    case TimeMode.Type.EveryShoot:
                        return string.Format(format, goal.threshold, timeMode.limit);

                    default:
                        return string.Empty;
                }
            }
        }
        #endregion
    }
}
