using System.Collections.Generic;

namespace StaticData.Bonuses
{
    // A bonus that can lie in a level: a weapon to pick up
    public class Bonus
    {
        public weapon m_recordWeapon;
    }

    // The bonuses of the levels: one for each weapon of the static database (0 is no weapon)
    public static class BonusDb
    {
        public static List<Bonus> m_bonuses = Load();

        private static List<Bonus> Load()
        {
            List<Bonus> bonuses = new List<Bonus>();
            foreach (KeyValuePair<long, weapon> pair in StaticDb.Instance.weapon)
            {
                if (pair.Key > 0)
                    bonuses.Add(new Bonus { m_recordWeapon = pair.Value });
            }
            return bonuses;
        }
    }
}
