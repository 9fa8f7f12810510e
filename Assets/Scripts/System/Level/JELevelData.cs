using Assets.Scripts.System.Security;

namespace Assets.Scripts.System.Level
{
    // The saved result of one level (completed, 0 to 3 stars), keyed by the level name.
    public class JELevelData
    {
        // Relates a level to the tag that stands for it.
        [global::System.Serializable]
        public class JELevelRelationData
        {
            public string levelName;
            public string tagName;
        }

        public bool LevelCompleted;
        public int starsAchieved;

        public JELevelData(string levelName, string tagName)
        {
            LevelCompleted = JEDataAccess.GetBool("JELevelCompleted" + levelName, false);
            starsAchieved = JEDataAccess.GetInt("JELevelStars" + levelName, 0);
        }
    }
}
